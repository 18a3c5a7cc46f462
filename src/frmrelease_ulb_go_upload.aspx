<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="frmrelease_ulb_go_upload.aspx.cs" Inherits="evberex.releaseulbgoupload" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title>Release GO file upload</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager_1" runat="server"></asp:ScriptManager>
        <div>
            User: <asp:Label ID="lblUser" runat="server"></asp:Label>
            <asp:LinkButton ID="linkPreviousPage" runat="server" Text="Home" OnClick="linkPreviousPage_Click"></asp:LinkButton>
            <asp:LinkButton ID="linkLogout" runat="server" Text="Logout" OnClick="linkLogout_Click"></asp:LinkButton>
        </div>
        <ul>
            <li><a id="A555" runat="server" href="releasetoulbentry.aspx">Release entry</a></li>
            <li><a id="A558" runat="server" href="releasetoulbbulkupload.aspx">Release bulk upload</a></li>
            <li><a id="A556" runat="server" href="frmrelease_ulb_go_upload.aspx">Release GO file upload</a></li>
            <li><a id="A557" runat="server" href="reportreleasedgodetails.aspx">Release report</a></li>
            <li><a id="A1" runat="server" href="receipttoulbentry.aspx">Receipt entry</a></li>
            <li><a id="A2" runat="server" href="receipttoulbbulkupload.aspx">Receipt bulk upload</a></li>
            <li><a id="A3" runat="server" href="receipt_details_goupload.aspx">Receipt GO file upload</a></li>
            <li><a id="A4" runat="server" href="reportreceiptgodetails.aspx">Receipt report</a></li>
        </ul>
        <h3>Release GO file upload</h3>
        <table>
            <tr>
                <td>GO No.</td>
                <td><asp:DropDownList ID="ddlGO" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlGO_SelectedIndexChanged"></asp:DropDownList></td>
            </tr>
            <tr>
                <td>GO Date</td>
                <td><asp:TextBox ID="txtGODate" runat="server"></asp:TextBox></td>
            </tr>
            <tr>
                <td>GO file (PDF)</td>
                <td><asp:FileUpload ID="FileUploadGO" runat="server" /></td>
            </tr>
        </table>
        <asp:Button ID="btnSave" runat="server" Text="Upload" OnClick="btnSave_Click" />
    </form>
</body>
</html>
