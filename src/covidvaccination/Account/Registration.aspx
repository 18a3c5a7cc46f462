<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Registration.aspx.cs" Inherits="covidvaccination.Account.ChangePasswordSuccess" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <title>Change Password</title>
</head>
<body>
    <p>Your password has been changed successfully.</p>
</body>
</html>
