<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="Suppliers" Src="~/Controls/UcGvSuppliers.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:Suppliers ID="Suppliers" runat="server" SelectUrl="SupplierDetail.aspx" />
    <p><a href="SupplierDetail.aspx">New supplier</a></p>
</asp:Content>
