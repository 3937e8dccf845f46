<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="Products" Src="~/Controls/UcRepProducts.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:Products ID="Products" runat="server" />
</asp:Content>
