<%@ Control Language="C#" Inherits="FenviTec.Publisher.WebUI.Windows.UcBase" %>
<%@ Import Namespace="FenviTec.Publisher.WebUI.Windows" %>
<script runat="server">
    protected override void OnInit(EventArgs e)
    {
        UcFormView = new UcLoginWindow { UsernameField = UsernameField, PasswordField = PasswordField, RememberMeField = RememberMeField };
        base.OnInit(e);
    }
</script>
<fieldset id="FieldSet" runat="server">
    <legend id="FormTitleLegend" runat="server">Log in</legend>
    <asp:Label ID="BlankContentLabel" runat="server" />
    <asp:Label ID="SavedContentLabel" runat="server" />
    <asp:Label ID="ErrorContentLabel" runat="server" CssClass="error" />
    <asp:ValidationSummary ID="ValSum" runat="server" CssClass="error" />
    <div>
        <label for="<%= UsernameField.ClientID %>">Username, e-mail or mobile</label>
        <asp:TextBox ID="UsernameField" runat="server" />
        <asp:RequiredFieldValidator ID="UsernameReqVal" runat="server" ControlToValidate="UsernameField" ErrorMessage="Please enter your username." Text="*" />
    </div>
    <div>
        <label for="<%= PasswordField.ClientID %>">Password</label>
        <asp:TextBox ID="PasswordField" runat="server" TextMode="Password" />
        <asp:RequiredFieldValidator ID="PasswordReqVal" runat="server" ControlToValidate="PasswordField" ErrorMessage="Please enter your password." Text="*" />
    </div>
    <div>
        <label for="<%= RememberMeField.ClientID %>">Remember me</label>
        <asp:CheckBox ID="RememberMeField" runat="server" />
    </div>
    <asp:Button ID="SubmitButton" runat="server" Text="Log in" />
</fieldset>
