<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="Transaction" Src="~/Controls/UcDvTransaction.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:Transaction ID="Transaction" runat="server" ReturnUrl="TransactionHeaders.aspx" />
</asp:Content>
