<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="Logout" Src="~/Controls/UcLogout.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:Logout ID="Logout" runat="server" FormTitle="Log out" BlankContent="Log out of your account?"
        SavedContent="You are logged out." NextUrl="~/Default.aspx" />
</asp:Content>
