<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="TransactionHeader" Src="~/Controls/UcDvTransactionHeader.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:TransactionHeader ID="TransactionHeader" runat="server" ReturnUrl="TransactionHeaders.aspx" LinkUrl="TransactionDetail.aspx" />
</asp:Content>
