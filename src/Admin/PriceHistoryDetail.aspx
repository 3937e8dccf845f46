<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="PriceHistory" Src="~/Controls/UcDvPriceHistory.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:PriceHistory ID="PriceHistory" runat="server" ReturnUrl="PriceHistories.aspx" />
</asp:Content>
