<%@ Control Language="C#" Inherits="FenviTec.Publisher.WebUI.Windows.UcBase" %>
<%@ Import Namespace="FenviTec.Publisher.WebUI.Windows" %>
<script runat="server">
    public bool PopulateForm { get; set; }

    protected override void OnInit(EventArgs e)
    {
        UcFormView = new UcContactWindow { NameField = NameField, EmailAddressField = EmailAddressField, SubjectField = SubjectField, MessageField = MessageField, PopulateForm = PopulateForm };
        base.OnInit(e);
    }
</script>
<fieldset id="FieldSet" runat="server">
    <legend id="FormTitleLegend" runat="server"><%= FormTitle %></legend>
    <asp:Label ID="BlankContentLabel" runat="server" />
    <asp:Label ID="EditContentLabel" runat="server" />
    <asp:Label ID="SavedContentLabel" runat="server" />
    <asp:Label ID="ErrorContentLabel" runat="server" CssClass="error" />
    <asp:ValidationSummary ID="ValSum" runat="server" CssClass="error" />
    <div>
        <label for="<%= NameField.ClientID %>">Your name</label>
        <asp:TextBox ID="NameField" runat="server" />
        <asp:RequiredFieldValidator ID="NameReqVal" runat="server" ControlToValidate="NameField" ErrorMessage="Please enter your name." Text="*" />
        <asp:RegularExpressionValidator ID="NameRegExpVal" runat="server" ControlToValidate="NameField" />
    </div>
    <div>
        <label for="<%= EmailAddressField.ClientID %>">Your e-mail</label>
        <asp:TextBox ID="EmailAddressField" runat="server" />
        <asp:RequiredFieldValidator ID="EmailReqVal" runat="server" ControlToValidate="EmailAddressField" ErrorMessage="Please enter your e-mail address." Text="*" />
        <asp:RegularExpressionValidator ID="EmailRegExpVal" runat="server" ControlToValidate="EmailAddressField" />
    </div>
    <div>
        <label for="<%= SubjectField.ClientID %>">Subject</label>
        <asp:TextBox ID="SubjectField" runat="server" />
        <asp:RequiredFieldValidator ID="SubjectReqVal" runat="server" ControlToValidate="SubjectField" ErrorMessage="Please enter a subject." Text="*" />
        <asp:RegularExpressionValidator ID="SubjectRegExpVal" runat="server" ControlToValidate="SubjectField" />
    </div>
    <div>
        <label for="<%= MessageField.ClientID %>">Message</label>
        <asp:TextBox ID="MessageField" runat="server" TextMode="MultiLine" Rows="6" Columns="40" />
        <asp:RequiredFieldValidator ID="MessageReqVal" runat="server" ControlToValidate="MessageField" ErrorMessage="Please enter your message." Text="*" />
    </div>
    <div id="CaptchaImageRow" runat="server">
        <label>Security image</label>
        <fv:CaptchaControl ID="CaptchaControl" runat="server" ImageUrl="~/CaptchaImage.aspx" Width="200" Height="50" RelativeFontSize="0.6" AlternateText="Security characters (link: listen to them)" />
    </div>
    <div id="CaptchaRow" runat="server">
        <label for="<%= CaptchaField.ClientID %>">Characters in the image</label>
        <asp:TextBox ID="CaptchaField" runat="server" autocomplete="off" />
        <asp:RequiredFieldValidator ID="CaptchaReqVal" runat="server" ControlToValidate="CaptchaField" ErrorMessage="Please type the characters shown in the image." Text="*" />
        <asp:CustomValidator ID="CaptchaVal" runat="server" ErrorMessage="The characters do not match the image." Text="*" />
    </div>
    <asp:Button ID="SubmitButton" runat="server" Text="Send" />
</fieldset>
