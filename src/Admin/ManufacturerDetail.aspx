<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="Manufacturer" Src="~/Controls/UcDvManufacturer.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:Manufacturer ID="Manufacturer" runat="server" ReturnUrl="Manufacturers.aspx" />
</asp:Content>
