<%@ Control Language="C#" Inherits="FenviTec.Publisher.WebUI.Windows.UcBase" %>
<%@ Import Namespace="FenviTec.Publisher.WebUI.Windows" %>
<script runat="server">
    protected override void OnInit(EventArgs e)
    {
        UcFormView = new UcPersonBankDetailsWindow
        {
            BankNameField = BankNameField, Address1Field = Address1Field, Address2Field = Address2Field, Address3Field = Address3Field,
            CityField = CityField, RegionField = RegionField, PostalCodeField = PostalCodeField, SortCodeField = SortCodeField, AccountNoField = AccountNoField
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
    <asp:ValidationSummary ID="ValSum" runat="server" CssClass="error" />
    <div>
        <label for="<%= BankNameField.ClientID %>">Bank</label>
        <asp:TextBox ID="BankNameField" runat="server" />
        <asp:RequiredFieldValidator ID="BankNameReqVal" runat="server" ControlToValidate="BankNameField" ErrorMessage="Please enter the name of your bank." Text="*" />
    </div>
    <div><label for="<%= Address1Field.ClientID %>">Branch address</label> <asp:TextBox ID="Address1Field" runat="server" /></div>
    <div><label for="<%= Address2Field.ClientID %>">&nbsp;</label> <asp:TextBox ID="Address2Field" runat="server" /></div>
    <div><label for="<%= Address3Field.ClientID %>">&nbsp;</label> <asp:TextBox ID="Address3Field" runat="server" /></div>
    <div><label for="<%= CityField.ClientID %>">Town or city</label> <asp:TextBox ID="CityField" runat="server" /></div>
    <div><label for="<%= RegionField.ClientID %>">County</label> <asp:TextBox ID="RegionField" runat="server" /></div>
    <div>
        <label for="<%= PostalCodeField.ClientID %>">Postcode</label>
        <asp:TextBox ID="PostalCodeField" runat="server" />
        <asp:RegularExpressionValidator ID="PostalCodeRegExpVal" runat="server" ControlToValidate="PostalCodeField" />
    </div>
    <div>
        <label for="<%= SortCodeField.ClientID %>">Sort code</label>
        <asp:TextBox ID="SortCodeField" runat="server" />
        <asp:RequiredFieldValidator ID="SortCodeReqVal" runat="server" ControlToValidate="SortCodeField" ErrorMessage="Please enter your sort code." Text="*" />
        <asp:RegularExpressionValidator ID="SortCodeRegExpVal" runat="server" ControlToValidate="SortCodeField" />
    </div>
    <div>
        <label for="<%= AccountNoField.ClientID %>">Account number</label>
        <asp:TextBox ID="AccountNoField" runat="server" />
        <asp:RequiredFieldValidator ID="AccountNoReqVal" runat="server" ControlToValidate="AccountNoField" ErrorMessage="Please enter your account number." Text="*" />
        <asp:RegularExpressionValidator ID="AccountNoRegExpVal" runat="server" ControlToValidate="AccountNoField" />
    </div>
    <asp:Button ID="SubmitButton" runat="server" Text="Save" />
</fieldset>
