<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="VendPoints" Src="~/Controls/UcGvVendPoints.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:VendPoints ID="VendPoints" runat="server" />
</asp:Content>
