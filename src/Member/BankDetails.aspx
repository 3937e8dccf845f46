<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="PersonBankDetails" Src="~/Controls/UcPersonBankDetails.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:PersonBankDetails ID="PersonBankDetails" runat="server" FormTitle="My bank details"
        BlankContent="Enter your bank details for the direct debit." EditContent="Change your bank details and save them."
        SavedContent="Your bank details are saved: we will set up the direct debit again."
        ErrorContent="Your bank details could not be saved."
        SubmitButtonBlankText="Save" SubmitButtonEditText="Save changes" />
</asp:Content>
