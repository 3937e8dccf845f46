<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="Login" Src="~/Controls/UcLogin.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:Login ID="Login" runat="server" BlankContent="Log in to your account." ErrorContent="The username or password is wrong." />
    <p><a href="Register.aspx">Register</a> | <a href="NewPassword.aspx">Forgotten your password?</a></p>
</asp:Content>
