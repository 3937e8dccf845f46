<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="PersonAddress" Src="~/Controls/UcDvPersonAddress.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:PersonAddress ID="PersonAddress" runat="server" ReturnUrl="People.aspx" />
</asp:Content>
