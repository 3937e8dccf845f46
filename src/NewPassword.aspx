<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="NewPassword" Src="~/Controls/UcNewPassword.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:NewPassword ID="NewPassword" runat="server" FormTitle="New password"
        BlankContent="Forgotten your password? We will e-mail you a new one."
        SavedContent="A new password is on its way to your e-mail address."
        ErrorContent="No account was found with that username, e-mail address or mobile number."
        NextUrl="Login.aspx" />
</asp:Content>
