<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="VerifyUserResponses" Src="~/Controls/UcGvVerifyUserResponses.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:VerifyUserResponses ID="VerifyUserResponses" runat="server" />
</asp:Content>
