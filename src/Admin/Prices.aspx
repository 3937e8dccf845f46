<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="Prices" Src="~/Controls/UcGvPrices.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:Prices ID="Prices" runat="server" SelectUrl="PriceDetail.aspx" />
    <p><a href="PriceDetail.aspx">New price</a></p>
</asp:Content>
