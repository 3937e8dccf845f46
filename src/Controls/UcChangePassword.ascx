<%@ Control Language="C#" Inherits="FenviTec.Publisher.WebUI.Windows.UcBase" %>
<%@ Import Namespace="FenviTec.Publisher.WebUI.Windows" %>
<script runat="server">
    protected override void OnInit(EventArgs e)
    {
        UcFormView = new UcChangePasswordWindow { OldPasswordField = OldPasswordField, PasswordField = PasswordField, ConfirmPassField = ConfirmPassField };
        base.OnInit(e);
    }
</script>
<fieldset id="FieldSet" runat="server">
    <legend id="FormTitleLegend" runat="server"><%= FormTitle %></legend>
    <asp:Label ID="BlankContentLabel" runat="server" />
    <asp:Label ID="SavedContentLabel" runat="server" />
    <asp:Label ID="ErrorContentLabel" runat="server" CssClass="error" />
    <asp:ValidationSummary ID="ValSum" runat="server" CssClass="error" />
    <div>
        <label for="<%= OldPasswordField.ClientID %>">Current password</label>
        <asp:TextBox ID="OldPasswordField" runat="server" TextMode="Password" />
        <asp:RequiredFieldValidator ID="OldPasswordReqVal" runat="server" ControlToValidate="OldPasswordField" ErrorMessage="Please enter your current password." Text="*" />
    </div>
    <div>
        <label for="<%= PasswordField.ClientID %>">New password</label>
        <asp:TextBox ID="PasswordField" runat="server" TextMode="Password" />
        <asp:RequiredFieldValidator ID="PasswordReqVal" runat="server" ControlToValidate="PasswordField" ErrorMessage="Please enter a new password." Text="*" />
        <asp:RegularExpressionValidator ID="PassRegExpVal" runat="server" ControlToValidate="PasswordField" />
    </div>
    <div>
        <label for="<%= ConfirmPassField.ClientID %>">Confirm new password</label>
        <asp:TextBox ID="ConfirmPassField" runat="server" TextMode="Password" />
        <asp:RequiredFieldValidator ID="ConfirmPassReqVal" runat="server" ControlToValidate="ConfirmPassField" ErrorMessage="Please confirm the new password." Text="*" />
    </div>
    <asp:Button ID="SubmitButton" runat="server" Text="Change password" />
</fieldset>
