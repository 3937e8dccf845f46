<%@ Control Language="C#" Inherits="FenviTec.Publisher.WebUI.Windows.UcBase" %>
<%@ Import Namespace="FenviTec.Publisher.WebUI.Windows" %>
<script runat="server">
    protected override void OnInit(EventArgs e)
    {
        UcFormView = new UcPersonAddressWindow
        {
            Address1Field = Address1Field, Address2Field = Address2Field, Address3Field = Address3Field, CityField = CityField,
            RegionField = RegionField, PostalCodeField = PostalCodeField, TelNoField = TelNoField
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
        <label for="<%= Address1Field.ClientID %>">Address</label>
        <asp:TextBox ID="Address1Field" runat="server" />
        <asp:RequiredFieldValidator ID="Address1ReqVal" runat="server" ControlToValidate="Address1Field" ErrorMessage="Please enter the first line of your address." Text="*" />
    </div>
    <div><label for="<%= Address2Field.ClientID %>">&nbsp;</label> <asp:TextBox ID="Address2Field" runat="server" /></div>
    <div><label for="<%= Address3Field.ClientID %>">&nbsp;</label> <asp:TextBox ID="Address3Field" runat="server" /></div>
    <div>
        <label for="<%= CityField.ClientID %>">Town or city</label>
        <asp:TextBox ID="CityField" runat="server" />
        <asp:RequiredFieldValidator ID="CityReqVal" runat="server" ControlToValidate="CityField" ErrorMessage="Please enter your town or city." Text="*" />
    </div>
    <div><label for="<%= RegionField.ClientID %>">County</label> <asp:TextBox ID="RegionField" runat="server" /></div>
    <div>
        <label for="<%= PostalCodeField.ClientID %>">Postcode</label>
        <asp:TextBox ID="PostalCodeField" runat="server" />
        <asp:RequiredFieldValidator ID="PostalCodeReqVal" runat="server" ControlToValidate="PostalCodeField" ErrorMessage="Please enter your postcode." Text="*" />
        <asp:RegularExpressionValidator ID="PostalCodeRegExpVal" runat="server" ControlToValidate="PostalCodeField" />
    </div>
    <div>
        <label for="<%= TelNoField.ClientID %>">Telephone</label>
        <asp:TextBox ID="TelNoField" runat="server" />
        <asp:RegularExpressionValidator ID="TelNoRegExpVal" runat="server" ControlToValidate="TelNoField" />
    </div>
    <asp:Button ID="SubmitButton" runat="server" Text="Save" />
</fieldset>
