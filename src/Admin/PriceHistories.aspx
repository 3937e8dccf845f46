<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="PriceHistories" Src="~/Controls/UcGvPriceHistories.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:PriceHistories ID="PriceHistories" runat="server" SelectUrl="PriceHistoryDetail.aspx" />
    <p><a href="PriceHistoryDetail.aspx">New price history</a></p>
</asp:Content>
