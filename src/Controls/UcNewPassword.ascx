<%@ Control Language="C#" Inherits="FenviTec.Publisher.WebUI.Windows.UcBase" %>
<%@ Import Namespace="FenviTec.Publisher.WebUI.Windows" %>
<script runat="server">
    protected override void OnInit(EventArgs e)
    {
        UcFormView = new UcNewPasswordWindow { UsernameField = UsernameField };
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
        <label for="<%= UsernameField.ClientID %>">Username, e-mail or mobile</label>
        <asp:TextBox ID="UsernameField" runat="server" />
        <asp:RequiredFieldValidator ID="UsernameReqVal" runat="server" ControlToValidate="UsernameField" ErrorMessage="Please enter your username, e-mail address or mobile number." Text="*" />
    </div>
    <asp:Button ID="SubmitButton" runat="server" Text="Send me a new password" />
</fieldset>
