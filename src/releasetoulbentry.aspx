<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="releasetoulbentry.aspx.cs" Inherits="evberex.releasetoulbentry" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title>Release to ULB entry</title>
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
        <h3>Release to ULB entry</h3>
        <table>
            <tr>
                <td>District</td>
                <td><asp:DropDownList ID="ddlDistrict" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlDistrict_SelectedIndexChanged"></asp:DropDownList></td>
            </tr>
            <tr>
                <td>ULB</td>
                <td><asp:DropDownList ID="ddlULB" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlULB_SelectedIndexChanged"></asp:DropDownList></td>
            </tr>
            <tr>
                <td>Component</td>
                <td>
                    <asp:DropDownList ID="ddlComponent" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlComponent_SelectedIndexChanged">
                        <asp:ListItem>DU</asp:ListItem>
                        <asp:ListItem>ID</asp:ListItem>
                        <asp:ListItem>Geo Tagging</asp:ListItem>
                        <asp:ListItem>PB</asp:ListItem>
                        <asp:ListItem>Training</asp:ListItem>
                        <asp:ListItem>IEC</asp:ListItem>
                    </asp:DropDownList>
                </td>
            </tr>
            <tr>
                <td>GO Type</td>
                <td>
                    <asp:DropDownList ID="ddlGOType" runat="server">
                        <asp:ListItem>Allotment</asp:ListItem>
                        <asp:ListItem>Sanction</asp:ListItem>
                        <asp:ListItem>Release</asp:ListItem>
                    </asp:DropDownList>
                </td>
            </tr>
        </table>
        <table>
            <tr id="rowprojectdetails" runat="server">
                <td><asp:Label ID="lblFY" runat="server" Text="Financial Year"></asp:Label></td>
                <td><asp:DropDownList ID="ddlFY" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlFY_SelectedIndexChanged"></asp:DropDownList></td>
                <td><asp:Label ID="lblannexureid" runat="server" Text="Annexure ID"></asp:Label></td>
                <td><asp:DropDownList ID="ddlannexureid" runat="server"></asp:DropDownList></td>
            </tr>
        </table>
        <table>
            <tr>
                <td>GO No.</td>
                <td><asp:TextBox ID="txtGONo" runat="server"></asp:TextBox></td>
            </tr>
            <tr>
                <td>GO Date (dd/MM/yyyy)</td>
                <td><asp:TextBox ID="txtGOdate" runat="server"></asp:TextBox></td>
            </tr>
            <tr>
                <td>GO Amount</td>
                <td><asp:TextBox ID="txtGOamt" runat="server"></asp:TextBox></td>
            </tr>
        </table>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
    </form>
</body>
</html>
