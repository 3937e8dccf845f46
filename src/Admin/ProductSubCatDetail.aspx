<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="ProductSubCat" Src="~/Controls/UcDvProductSubCat.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:ProductSubCat ID="ProductSubCat" runat="server" ReturnUrl="ProductSubCats.aspx" />
</asp:Content>
