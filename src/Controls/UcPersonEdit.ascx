<%@ Control Language="C#" Inherits="FenviTec.Publisher.WebUI.Windows.UcBase" %>
<%@ Import Namespace="FenviTec.Publisher.WebUI.Windows" %>
<script runat="server">
    protected override void OnInit(EventArgs e)
    {
        UcFormView = new UcPersonEditWindow
        {
            TitleField = TitleField, NameField = NameField, SurnameField = SurnameField, OrgField = OrgField,
            EmailField = EmailField, MobileNoField = MobileNoField, UsernameField = UsernameField,
            PassRow = PassRow, PassField = PassField, PassReqVal = PassReqVal, PassRegExpVal = PassRegExpVal, PassCusVal = PassCusVal,
            ConfirmPassRow = ConfirmPassRow, ConfirmPassField = ConfirmPassField, ConfirmPassComVal = ConfirmPassComVal,
            DobDayField = DobDayField, DobMonthField = DobMonthField, DobYearField = DobYearField, DobField = DobField, DobCusVal = DobCusVal,
            ReceiveEmailRow = ReceiveEmailRow, ReceiveEmailField = ReceiveEmailField, RememberMeRow = RememberMeRow, RememberMeField = RememberMeField,
            AcceptTandCRow = AcceptTandCRow, AcceptTandCField = AcceptTandCField, AcceptTandCVal = AcceptTandCVal,
            AcceptPpRow = AcceptPpRow, AcceptPpField = AcceptPpField, AcceptPpVal = AcceptPpVal, MessageContentLabel = MessageContentLabel
        };
        base.OnInit(e);
    }
</script>
<fieldset id="FieldSet" runat="server">
    <legend id="FormTitleLegend" runat="server"><%= FormTitle %></legend>
    <asp:Label ID="BlankContentLabel" runat="server" />
    <asp:Label ID="EditContentLabel" runat="server" />
    <asp:Label ID="SavedContentLabel" runat="server" />
    <asp:Label ID="ErrorContentLabel" runat="server" CssClass="error" />
    <asp:Label ID="MessageContentLabel" runat="server" CssClass="error" />
    <asp:ValidationSummary ID="ValSum" runat="server" CssClass="error" />
    <div>
        <label for="<%= TitleField.ClientID %>">Title</label>
        <asp:DropDownList ID="TitleField" runat="server" />
        <asp:RequiredFieldValidator ID="TitleReqVal" runat="server" ControlToValidate="TitleField" ErrorMessage="Please select a title." Text="*" />
    </div>
    <div>
        <label for="<%= NameField.ClientID %>">First name</label>
        <asp:TextBox ID="NameField" runat="server" />
        <asp:RequiredFieldValidator ID="NameReqVal" runat="server" ControlToValidate="NameField" ErrorMessage="Please enter your first name." Text="*" />
        <asp:RegularExpressionValidator ID="NameRegExpVal" runat="server" ControlToValidate="NameField" />
    </div>
    <div>
        <label for="<%= SurnameField.ClientID %>">Surname</label>
        <asp:TextBox ID="SurnameField" runat="server" />
        <asp:RequiredFieldValidator ID="SurnameReqVal" runat="server" ControlToValidate="SurnameField" ErrorMessage="Please enter your surname." Text="*" />
        <asp:RegularExpressionValidator ID="SurnameRegExpVal" runat="server" ControlToValidate="SurnameField" />
    </div>
    <div>
        <label for="<%= OrgField.ClientID %>">Organisation</label>
        <asp:TextBox ID="OrgField" runat="server" />
        <asp:RegularExpressionValidator ID="OrgRegExpVal" runat="server" ControlToValidate="OrgField" />
    </div>
    <div>
        <label for="<%= EmailField.ClientID %>">E-mail</label>
        <asp:TextBox ID="EmailField" runat="server" />
        <asp:RequiredFieldValidator ID="EmailReqVal" runat="server" ControlToValidate="EmailField" ErrorMessage="Please enter your e-mail address." Text="*" />
        <asp:RegularExpressionValidator ID="EmailRegExpVal" runat="server" ControlToValidate="EmailField" />
    </div>
    <div>
        <label for="<%= MobileNoField.ClientID %>">Mobile</label>
        <asp:TextBox ID="MobileNoField" runat="server" />
        <asp:RegularExpressionValidator ID="MobileNoRegExpVal" runat="server" ControlToValidate="MobileNoField" />
    </div>
    <div>
        <label for="<%= DobDayField.ClientID %>">Date of birth</label>
        <asp:DropDownList ID="DobDayField" runat="server" />
        <asp:DropDownList ID="DobMonthField" runat="server" />
        <asp:DropDownList ID="DobYearField" runat="server" />
        <asp:TextBox ID="DobField" runat="server" ReadOnly="true" style="display:none" />
        <asp:CustomValidator ID="DobCusVal" runat="server" ErrorMessage="Please select your date of birth." Text="*" />
    </div>
    <div>
        <label for="<%= UsernameField.ClientID %>">Username</label>
        <asp:TextBox ID="UsernameField" runat="server" />
        <asp:RequiredFieldValidator ID="UsernameReqVal" runat="server" ControlToValidate="UsernameField" ErrorMessage="Please enter a username." Text="*" />
        <asp:RegularExpressionValidator ID="UsernameRegExpVal" runat="server" ControlToValidate="UsernameField" />
    </div>
    <div id="PassRow" runat="server">
        <label for="<%= PassField.ClientID %>">Password</label>
        <asp:TextBox ID="PassField" runat="server" TextMode="Password" />
        <asp:RequiredFieldValidator ID="PassReqVal" runat="server" ControlToValidate="PassField" ErrorMessage="Please enter a password." Text="*" />
        <asp:RegularExpressionValidator ID="PassRegExpVal" runat="server" ControlToValidate="PassField" />
        <asp:CustomValidator ID="PassCusVal" runat="server" ErrorMessage="The username and the password cannot be the same." Text="*" />
    </div>
    <div id="ConfirmPassRow" runat="server">
        <label for="<%= ConfirmPassField.ClientID %>">Confirm password</label>
        <asp:TextBox ID="ConfirmPassField" runat="server" TextMode="Password" />
        <asp:CompareValidator ID="ConfirmPassComVal" runat="server" ControlToValidate="ConfirmPassField" ControlToCompare="PassField" ErrorMessage="The passwords do not match." Text="*" />
    </div>
    <div id="ReceiveEmailRow" runat="server">
        <label for="<%= ReceiveEmailField.ClientID %>">Receive our e-mails</label>
        <asp:CheckBox ID="ReceiveEmailField" runat="server" Checked="true" />
    </div>
    <div id="RememberMeRow" runat="server">
        <label for="<%= RememberMeField.ClientID %>">Remember me</label>
        <asp:CheckBox ID="RememberMeField" runat="server" />
    </div>
    <div id="AcceptTandCRow" runat="server">
        <label for="<%= AcceptTandCField.ClientID %>">I accept the terms and conditions</label>
        <asp:CheckBox ID="AcceptTandCField" runat="server" />
        <asp:CustomValidator ID="AcceptTandCVal" runat="server" ErrorMessage="You must accept the terms and conditions." Text="*" />
    </div>
    <div id="AcceptPpRow" runat="server">
        <label for="<%= AcceptPpField.ClientID %>">I accept the privacy policy</label>
        <asp:CheckBox ID="AcceptPpField" runat="server" />
        <asp:CustomValidator ID="AcceptPpVal" runat="server" ErrorMessage="You must accept the privacy policy." Text="*" />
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
    <asp:Button ID="SubmitButton" runat="server" Text="Register" />
</fieldset>
