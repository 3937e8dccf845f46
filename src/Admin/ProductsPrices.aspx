<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="ProductsPrices" Src="~/Controls/UcGvProductsPrices.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:ProductsPrices ID="ProductsPrices" runat="server" SelectUrl="ProductDetail.aspx" LinkUrl="PriceHistories.aspx" />
</asp:Content>
