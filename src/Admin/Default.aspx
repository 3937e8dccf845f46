<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <p>Choose a list from the menu above.</p>
</asp:Content>
