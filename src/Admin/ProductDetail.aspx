<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="Product" Src="~/Controls/UcDvProduct.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:Product ID="Product" runat="server" ReturnUrl="Products.aspx" />
</asp:Content>
