<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="via_map.aspx.cs" Inherits="evberex._default" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title>GO details of ULBs</title>
</head>
<body>
    <form id="form1" runat="server">
        <div>
            User: <asp:Label ID="lblUser" runat="server"></asp:Label>
            <asp:LinkButton ID="LinkButton2" runat="server" Text="Logout" OnClick="linkLogout_Click"></asp:LinkButton>
        </div>
        <h3>Release to ULB</h3>
        <ul>
            <li><a id="A555" runat="server" href="releasetoulbentry.aspx">Release entry</a></li>
            <li><a id="A558" runat="server" href="releasetoulbbulkupload.aspx">Release bulk upload</a></li>
            <li><a id="A556" runat="server" href="frmrelease_ulb_go_upload.aspx">Release GO file upload</a></li>
            <li><a id="A557" runat="server" href="reportreleasedgodetails.aspx">Release report</a></li>
        </ul>
        <h3>Receipt by ULB</h3>
        <ul>
            <li><a id="A1" runat="server" href="receipttoulbentry.aspx">Receipt entry</a></li>
            <li><a id="A2" runat="server" href="receipttoulbbulkupload.aspx">Receipt bulk upload</a></li>
            <li><a id="A3" runat="server" href="receipt_details_goupload.aspx">Receipt GO file upload</a></li>
            <li><a id="A4" runat="server" href="reportreceiptgodetails.aspx">Receipt report</a></li>
        </ul>
    </form>
</body>
</html>
