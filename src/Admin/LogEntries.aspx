<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="LogEntries" Src="~/Controls/UcGvLogEntries.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:LogEntries ID="LogEntries" runat="server" />
</asp:Content>
