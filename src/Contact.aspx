<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="Contact" Src="~/Controls/UcContact.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:Contact ID="Contact" runat="server" PopulateForm="true" FormTitle="Contact us"
        BlankContent="Send us a message and we will get back to you."
        EditContent="Send us a message and we will get back to you."
        SavedContent="Thank you: your message is sent."
        ErrorContent="Your message could not be sent." />
</asp:Content>
