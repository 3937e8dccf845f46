<%@ Control Language="C#" Inherits="FenviTec.Publisher.WebUI.Windows.UcGvBase`2[[FenviTec.Publisher.Data.DataEntities.TransactionHeaders, FenviTec.Publisher.WebUI],[FenviTec.Publisher.Data.DataEntities.TransactionHeadersTransactionHeader, FenviTec.Publisher.WebUI]]" %>
<%@ Import Namespace="FenviTec.Publisher.WebUI.Windows" %>
<script runat="server">
    /// <summary>Shows only the logged-in person's headers, read only (the member area).</summary>
    public bool Personalise { get; set; }

    protected override void OnInit(EventArgs e)
    {
        UcGridView = new UcGvTransactionHeadersWindow
                         {
                             Personalise = Personalise,
                             TitleField = TitleField,
                             NameField = NameField,
                             SurnameField = SurnameField,
                             LocationField = LocationField,
                             DateFromField = DateFromField,
                             DateToField = DateToField
                         };
        if (Personalise)
        {
            // a member only looks: no edit or select column, no update
            GvControl.Columns[GvControl.Columns.Count - 1].Visible = false;
            DcDataSource.UpdateMethod = string.Empty;
        }
        base.OnInit(e);
    }
</script>
<fieldset id="FieldSet" runat="server">
    <asp:Label ID="ErrorContentLabel" runat="server" CssClass="error" />
    <asp:Button ID="SearchShowButton" runat="server" Text="Search" CausesValidation="false" />
    <div id="SearchPanel" runat="server" visible="false" class="search">
        <asp:Label runat="server" AssociatedControlID="TitleField" Text="Title" />
        <asp:DropDownList ID="TitleField" runat="server" />
        <asp:Label runat="server" AssociatedControlID="NameField" Text="Name" />
        <asp:TextBox ID="NameField" runat="server" />
        <asp:Label runat="server" AssociatedControlID="SurnameField" Text="Surname" />
        <asp:TextBox ID="SurnameField" runat="server" />
        <asp:Label runat="server" AssociatedControlID="LocationField" Text="Location" />
        <asp:DropDownList ID="LocationField" runat="server" />
        <asp:Label runat="server" AssociatedControlID="DateFromField" Text="From (dd/mm/yyyy)" />
        <asp:TextBox ID="DateFromField" runat="server" />
        <ajax:CalendarExtender ID="DateFromCalendar" runat="server" TargetControlID="DateFromField" Format="dd/MM/yyyy" />
        <asp:Label runat="server" AssociatedControlID="DateToField" Text="To (dd/mm/yyyy)" />
        <asp:TextBox ID="DateToField" runat="server" />
        <ajax:CalendarExtender ID="DateToCalendar" runat="server" TargetControlID="DateToField" Format="dd/MM/yyyy" />
        <asp:Button ID="SearchSubmitButton" runat="server" Text="Find" CausesValidation="false" />
        <asp:Button ID="SearchClearButton" runat="server" Text="Clear" CausesValidation="false" />
        <asp:Button ID="SearchCancelButton" runat="server" Text="Close" CausesValidation="false" />
    </div>
    <asp:ObjectDataSource ID="DcDataSource" runat="server" TypeName="FenviTec.Publisher.Data.DataManagers.EmTransactionHeaders"
        DataObjectTypeName="FenviTec.Publisher.Data.DataEntities.TransactionHeadersTransactionHeader" SelectMethod="Select" UpdateMethod="Update">
        <SelectParameters>
            <asp:Parameter Name="SortExpression" Type="String" />
            <asp:Parameter Name="SortDirection" Type="String" />
            <asp:Parameter Name="FilterExpressions" Type="String" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:GridView ID="GvControl" runat="server" DataSourceID="DcDataSource" DataKeyNames="ID" AutoGenerateColumns="false" AllowSorting="true" AllowPaging="true"
        EmptyDataText="No transactions found.">
        <Columns>
            <asp:BoundField DataField="ID" HeaderText="ID" ReadOnly="true" SortExpression="ID" />
            <asp:BoundField DataField="InvoiceNo" HeaderText="Invoice" SortExpression="InvoiceNo" />
            <asp:TemplateField HeaderText="Date" SortExpression="TransactionDateTime">
                <ItemTemplate><%# Eval("TransactionDateTime", "{0:dd/MM/yyyy HH:mm}") %></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="Title" HeaderText="Title" SortExpression="Title" />
            <asp:BoundField DataField="Name" HeaderText="Name" SortExpression="Name" />
            <asp:BoundField DataField="Surname" HeaderText="Surname" SortExpression="Surname" />
            <asp:BoundField DataField="Notes" HeaderText="Notes" SortExpression="Notes" />
            <asp:CommandField ShowEditButton="true" ShowSelectButton="true" />
        </Columns>
    </asp:GridView>
</fieldset>
