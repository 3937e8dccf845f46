<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="People" Src="~/Controls/UcGvPeople.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:People ID="People" runat="server" SelectUrl="PersonDetail.aspx" LinkUrl="PersonAddressDetail.aspx" />
    <p><a href="PersonDetail.aspx">New person</a></p>
</asp:Content>
