<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="reportreleasedgodetails.aspx.cs" Inherits="evberex.reportreleasedgodetails" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title>GOs released to ULBs</title>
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
        <h3>GOs released to ULBs</h3>
        <p>
            ULB: <asp:DropDownList ID="ddlULB" runat="server"></asp:DropDownList>
            <asp:Label ID="lblAllULB" runat="server" Text="All ULBs"></asp:Label>
            <asp:CheckBox ID="chkAllULB" runat="server" />
            <asp:Button ID="btnShow" runat="server" Text="Show" OnClick="btnShow_Click" />
            <asp:ImageButton ID="btnExprotExcel" runat="server" AlternateText="Export to Excel" OnClick="btnExprotExcel_Click" />
        </p>
        <table id="tableReport" runat="server" border="1">
            <tr>
                <th>District</th>
                <th>ULB</th>
                <th>Component</th>
                <th>Financial Year</th>
                <th>Annexure ID</th>
                <th>GO Type</th>
                <th>GO No.</th>
                <th>GO Date</th>
                <th>GO Amount</th>
                <th>GO File</th>
            </tr>
        </table>
    </form>
</body>
</html>
