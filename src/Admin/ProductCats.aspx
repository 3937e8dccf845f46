<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="ProductCats" Src="~/Controls/UcGvProductCats.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:ProductCats ID="ProductCats" runat="server" SelectUrl="ProductCatDetail.aspx" />
    <p><a href="ProductCatDetail.aspx">New category</a></p>
</asp:Content>
