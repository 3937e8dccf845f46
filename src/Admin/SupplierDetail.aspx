<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="Supplier" Src="~/Controls/UcDvSupplier.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:Supplier ID="Supplier" runat="server" ReturnUrl="Suppliers.aspx" />
</asp:Content>
