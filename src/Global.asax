<%@ Application Codebehind="Global.asax.cs" Inherits="evberex.MvcApplication" Language="C#" %>
