<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="ProductSubCats" Src="~/Controls/UcGvProductSubCats.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:ProductSubCats ID="ProductSubCats" runat="server" SelectUrl="ProductSubCatDetail.aspx" />
    <p><a href="ProductSubCatDetail.aspx">New sub-category</a></p>
</asp:Content>
