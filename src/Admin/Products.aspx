<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="Products" Src="~/Controls/UcGvProducts.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:Products ID="Products" runat="server" SelectUrl="ProductDetail.aspx" />
    <p><a href="ProductDetail.aspx">New product</a></p>
</asp:Content>
