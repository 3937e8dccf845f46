<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="Price" Src="~/Controls/UcDvPrice.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:Price ID="Price" runat="server" ReturnUrl="Prices.aspx" />
</asp:Content>
