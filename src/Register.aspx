<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<%@ Register TagPrefix="uc" TagName="PersonEdit" Src="~/Controls/UcPersonEdit.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <uc:PersonEdit ID="PersonEdit" runat="server" FormTitle="Register"
        BlankContent="Register to become a member: fill in your details below."
        EditContent="You are registered already: change your details and save."
        SavedContent="Your details are saved."
        ErrorContent="Your registration could not be saved."
        NextUrl="~/Member/Profile.aspx" SubmitButtonBlankText="Register" SubmitButtonEditText="Save" />
</asp:Content>
