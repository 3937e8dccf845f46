<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="TransactionHeaders" Src="~/Controls/UcGvTransactionHeaders.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:TransactionHeaders ID="TransactionHeaders" runat="server" SelectUrl="TransactionHeaderDetail.aspx" />
    <p><a href="TransactionHeaderDetail.aspx">New transaction header</a></p>
</asp:Content>
