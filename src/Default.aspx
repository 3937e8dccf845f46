<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <p>Welcome to the FenviTec publisher: browse the products and their prices, register, or log in to your account.</p>
</asp:Content>
