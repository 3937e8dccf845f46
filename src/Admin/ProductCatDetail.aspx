<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="ProductCat" Src="~/Controls/UcDvProductCat.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:ProductCat ID="ProductCat" runat="server" ReturnUrl="ProductCats.aspx" />
</asp:Content>
