<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="PersonEdit" Src="~/Controls/UcPersonEdit.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:PersonEdit ID="PersonEdit" runat="server" FormTitle="My profile"
        EditContent="Change your details and save them."
        SavedContent="Your details are saved."
        ErrorContent="Your details could not be saved."
        SubmitButtonBlankText="Save" SubmitButtonEditText="Save" />
    <p><a href="Address.aspx">My address</a> | <a href="BankDetails.aspx">My bank details</a> | <a href="ChangePassword.aspx">Change password</a></p>
</asp:Content>
