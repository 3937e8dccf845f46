<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="Person" Src="~/Controls/UcDvPerson.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:Person ID="Person" runat="server" ReturnUrl="People.aspx" />
</asp:Content>
