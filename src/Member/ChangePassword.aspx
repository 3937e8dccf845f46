<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="ChangePassword" Src="~/Controls/UcChangePassword.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:ChangePassword ID="ChangePassword" runat="server" FormTitle="Change password"
        BlankContent="Enter your current password and the new one twice."
        SavedContent="Your password is changed." ErrorContent="Your password could not be changed." />
</asp:Content>
