<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="Manufacturers" Src="~/Controls/UcGvManufacturers.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:Manufacturers ID="Manufacturers" runat="server" SelectUrl="ManufacturerDetail.aspx" />
    <p><a href="ManufacturerDetail.aspx">New manufacturer</a></p>
</asp:Content>
