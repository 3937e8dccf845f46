<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="PersonAddress" Src="~/Controls/UcPersonAddress.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:PersonAddress ID="PersonAddress" runat="server" FormTitle="My address"
        BlankContent="Enter your address." EditContent="Change your address and save it."
        SavedContent="Your address is saved." ErrorContent="Your address could not be saved."
        SubmitButtonBlankText="Save" SubmitButtonEditText="Save changes" />
</asp:Content>
