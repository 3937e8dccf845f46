<%@ Control Language="C#" Inherits="FenviTec.Publisher.WebUI.Windows.UcGvBase`2[[FenviTec.Publisher.Data.DataEntities.People, FenviTec.Publisher.WebUI],[FenviTec.Publisher.Data.DataEntities.PeoplePerson, FenviTec.Publisher.WebUI]]" %>
<%@ Import Namespace="FenviTec.Publisher.WebUI.Windows" %>
<script runat="server">
    protected override void OnInit(EventArgs e)
    {
        UcGridView = new UcGvPeopleEditWindow
                         {
                             TitleField = TitleField,
                             NameField = NameField,
                             SurnameField = SurnameField,
                             DateRegisteredFrom = DateRegisteredFrom,
                             DateRegisteredTo = DateRegisteredTo,
                             ActiveField = ActiveField,
                             DirectDebitSetupField = DirectDebitSetupField,
                             ReceiveEmailField = ReceiveEmailField
                         };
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
        <asp:Label runat="server" AssociatedControlID="DateRegisteredFrom" Text="Registered from (dd/mm/yyyy)" />
        <asp:TextBox ID="DateRegisteredFrom" runat="server" />
        <ajax:CalendarExtender ID="DateRegisteredFromCalendar" runat="server" TargetControlID="DateRegisteredFrom" Format="dd/MM/yyyy" />
        <asp:Label runat="server" AssociatedControlID="DateRegisteredTo" Text="to" />
        <asp:TextBox ID="DateRegisteredTo" runat="server" />
        <ajax:CalendarExtender ID="DateRegisteredToCalendar" runat="server" TargetControlID="DateRegisteredTo" Format="dd/MM/yyyy" />
        <asp:Label runat="server" AssociatedControlID="ActiveField" Text="Active" />
        <asp:DropDownList ID="ActiveField" runat="server">
            <asp:ListItem Value="" Text="Any" /><asp:ListItem Value="true" Text="Yes" /><asp:ListItem Value="false" Text="No" />
        </asp:DropDownList>
        <asp:Label runat="server" AssociatedControlID="DirectDebitSetupField" Text="Direct debit" />
        <asp:DropDownList ID="DirectDebitSetupField" runat="server">
            <asp:ListItem Value="" Text="Any" /><asp:ListItem Value="true" Text="Yes" /><asp:ListItem Value="false" Text="No" />
        </asp:DropDownList>
        <asp:Label runat="server" AssociatedControlID="ReceiveEmailField" Text="Receives e-mail" />
        <asp:DropDownList ID="ReceiveEmailField" runat="server">
            <asp:ListItem Value="" Text="Any" /><asp:ListItem Value="true" Text="Yes" /><asp:ListItem Value="false" Text="No" />
        </asp:DropDownList>
        <asp:Button ID="SearchSubmitButton" runat="server" Text="Find" CausesValidation="false" />
        <asp:Button ID="SearchClearButton" runat="server" Text="Clear" CausesValidation="false" />
        <asp:Button ID="SearchCancelButton" runat="server" Text="Close" CausesValidation="false" />
    </div>
    <asp:ObjectDataSource ID="DcDataSource" runat="server" TypeName="FenviTec.Publisher.Data.DataManagers.EmPeople"
        DataObjectTypeName="FenviTec.Publisher.Data.DataEntities.PeoplePerson" SelectMethod="Select" UpdateMethod="Update">
        <SelectParameters>
            <asp:Parameter Name="SortExpression" Type="String" />
            <asp:Parameter Name="SortDirection" Type="String" />
            <asp:Parameter Name="FilterExpressions" Type="String" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:GridView ID="GvControl" runat="server" DataSourceID="DcDataSource" DataKeyNames="ID" AutoGenerateColumns="false" AllowSorting="true" AllowPaging="true"
        EmptyDataText="No people found.">
        <Columns>
            <asp:BoundField DataField="ID" HeaderText="ID" ReadOnly="true" SortExpression="ID" />
            <asp:BoundField DataField="Title" HeaderText="Title" SortExpression="Title" />
            <asp:BoundField DataField="Name" HeaderText="Name" SortExpression="Name" />
            <asp:BoundField DataField="Surname" HeaderText="Surname" SortExpression="Surname" />
            <asp:BoundField DataField="Username" HeaderText="Username" SortExpression="Username" />
            <asp:BoundField DataField="Email" HeaderText="E-mail" SortExpression="Email" />
            <asp:TemplateField HeaderText="Registered" SortExpression="RegisteredDateTime">
                <ItemTemplate><%# Eval("RegisteredDateTime", "{0:dd/MM/yyyy}") %></ItemTemplate>
            </asp:TemplateField>
            <asp:CheckBoxField DataField="Active" HeaderText="Active" SortExpression="Active" />
            <asp:CheckBoxField DataField="DirectDebitSetup" HeaderText="Direct debit" SortExpression="DirectDebitSetup" />
            <asp:CheckBoxField DataField="ReceiveEmail" HeaderText="E-mails" SortExpression="ReceiveEmail" />
            <asp:TemplateField>
                <ItemTemplate><asp:LinkButton ID="LinkButton" runat="server" CommandName="Link" Text="Address" CausesValidation="false" /></ItemTemplate>
            </asp:TemplateField>
            <asp:CommandField ShowEditButton="true" ShowSelectButton="true" />
        </Columns>
    </asp:GridView>
</fieldset>
