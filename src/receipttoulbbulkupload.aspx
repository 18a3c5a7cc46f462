<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="receipttoulbbulkupload.aspx.cs" Inherits="evberex.receipttoulbbulkupload" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title>Receipt by ULB bulk upload</title>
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
        <h3>Receipt by ULB bulk upload</h3>
        <p><asp:LinkButton ID="lnkbtnTemplateDownload" runat="server" Text="Download the template" OnClick="lnkbtnTemplateDownload_Click"></asp:LinkButton></p>
        <p>
            <asp:FileUpload ID="FileUploadDocument" runat="server" />
            <asp:Button ID="btnReport" runat="server" Text="Upload" OnClick="btnReport_Click" />
        </p>
    </form>
</body>
</html>
