<%@ Page Title="Login" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="evberex.Account.Login" EnableEventValidation="false" %>

<asp:Content ID="HeadContent" runat="server" ContentPlaceHolderID="HeadContent">
</asp:Content>
<asp:Content ID="BodyContent" runat="server" ContentPlaceHolderID="MainContent">
    <div class="card mt-4 p-3" style="background-color: #bde8f2;">
        <div class="card-header">
            <h3 class="tex-center">Login</h3>
        </div>

        <div class="card-body">
            <div class="form-group">
                <asp:TextBox ID="txtUserName" placeholder="User Name" class="form-control" runat="server"></asp:TextBox>
            </div>
            <div class="form-group">
                <asp:TextBox ID="txtUserPass" placeholder="User Password" class="form-control" runat="server" TextMode="Password"></asp:TextBox>
            </div>
            <div class="form-group">
                <div class="form-check">
                    <asp:CheckBox ID="exampleCheck1" CssClass="form-check-input" Checked="true" runat="server" Text="Remember me" />
                </div>
            </div>
            <div class="form-group">
                <asp:Button Text="Login" class="btn btn-primary" runat="server" ID="cmdLogin" OnClick="cmdLogin_Click" />
            </div>
        </div>
        <asp:LinkButton ID="LinkButtonCantLogIn" runat="server" Text="Forgot password?" OnClick="LinkButtonCantLogIn_Click"></asp:LinkButton>
        <asp:Label ID="lblMsg" CssClass="text-center" runat="server" ForeColor="Red"></asp:Label>
    </div>
</asp:Content>
