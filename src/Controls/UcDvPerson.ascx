<%@ Control Language="C#" Inherits="FenviTec.Publisher.WebUI.Windows.UcDvBase`2[[FenviTec.Publisher.Data.DataEntities.People, FenviTec.Publisher.WebUI],[FenviTec.Publisher.Data.DataEntities.PeoplePerson, FenviTec.Publisher.WebUI]]" %>
<%@ Import Namespace="FenviTec.Publisher.WebUI.Windows" %>
<script runat="server">
    protected override void OnInit(EventArgs e)
    {
        UcDetailsView = new UcDvPersonDetailWindow();
        base.OnInit(e);
        DvControl.ItemUpdating += (sender, args) => SetDateOfBirth(args.NewValues);
        DvControl.ItemInserting += (sender, args) => SetDateOfBirth(args.Values);
    }

    // the date of birth is edited as day/month and year (the year checked by YearRanVal)
    private void SetDateOfBirth(System.Collections.Specialized.IOrderedDictionary values)
    {
        var dayMonth = (TextBox)DvControl.FindControl("DobDayMonth");
        var year = (TextBox)DvControl.FindControl("DobYear");
        if (dayMonth.Text.Trim().Length + year.Text.Trim().Length > 0)
        {
            values["DateOfBirthDateTime"] = dayMonth.Text.Trim() + "/" + year.Text.Trim();
        }
    }
</script>
<fieldset id="FieldSet" runat="server">
    <asp:Label ID="ErrorContentLabel" runat="server" CssClass="error" />
    <asp:ValidationSummary ID="ValSum" runat="server" CssClass="error" />
    <asp:ObjectDataSource ID="DcDataSource" runat="server" TypeName="FenviTec.Publisher.Data.DataManagers.EmPeople"
        DataObjectTypeName="FenviTec.Publisher.Data.DataEntities.PeoplePerson" SelectMethod="SelectById" UpdateMethod="Update" InsertMethod="Insert">
        <SelectParameters>
            <asp:Parameter Name="ID" Type="Int32" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:DetailsView ID="DvControl" runat="server" DataSourceID="DcDataSource" DataKeyNames="ID" AutoGenerateRows="false">
        <Fields>
            <asp:BoundField DataField="ID" HeaderText="ID" ReadOnly="true" InsertVisible="false" />
            <asp:TemplateField HeaderText="Title" SortExpression="Title">
                <ItemTemplate><%# Eval("Title") %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="TitleField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("Title") %>' /></EditItemTemplate>
                <InsertItemTemplate><asp:DropDownList ID="TitleField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("Title") %>' /></InsertItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="Name" HeaderText="Name" />
            <asp:BoundField DataField="Surname" HeaderText="Surname" />
            <asp:BoundField DataField="Organisation" HeaderText="Organisation" />
            <asp:BoundField DataField="Email" HeaderText="E-mail" />
            <asp:BoundField DataField="MobileNo" HeaderText="Mobile" />
            <asp:BoundField DataField="Username" HeaderText="Username" />
            <asp:BoundField DataField="Roles" HeaderText="Roles" />
            <asp:TemplateField HeaderText="Date of birth (dd/mm yyyy)">
                <ItemTemplate><%# Eval("DateOfBirthDateTime", "{0:dd/MM/yyyy}") %></ItemTemplate>
                <EditItemTemplate>
                    <asp:TextBox ID="DobDayMonth" runat="server" Width="50" Text='<%# Eval("DateOfBirthDateTime", "{0:dd/MM}") %>' />
                    <asp:TextBox ID="DobYear" runat="server" Width="50" Text='<%# Eval("DateOfBirthDateTime", "{0:yyyy}") %>' />
                    <asp:RangeValidator ID="YearRanVal" runat="server" ControlToValidate="DobYear" Type="Integer" Text="*" />
                </EditItemTemplate>
                <InsertItemTemplate>
                    <asp:TextBox ID="DobDayMonth" runat="server" Width="50" />
                    <asp:TextBox ID="DobYear" runat="server" Width="50" />
                </InsertItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Registered">
                <ItemTemplate><%# Eval("RegisteredDateTime") %></ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Times logged in">
                <ItemTemplate><%# Eval("NoTimesLoggedIn") %></ItemTemplate>
            </asp:TemplateField>
            <asp:CheckBoxField DataField="Active" HeaderText="Active" />
            <asp:CheckBoxField DataField="ReceiveEmail" HeaderText="Receives e-mail" />
            <asp:CheckBoxField DataField="DirectDebitSetup" HeaderText="Direct debit" />
            <asp:CommandField ShowEditButton="true" ShowInsertButton="true" />
            <asp:TemplateField ShowHeader="false">
                <ItemTemplate>
                    <asp:Button ID="PrevButton" runat="server" CommandName="Previous" Text="&lt; Previous" CausesValidation="false" />
                    <asp:Button ID="NextButton" runat="server" CommandName="Next" Text="Next &gt;" CausesValidation="false" />
                    <asp:Button ID="ExitButton" runat="server" CommandName="Exit" Text="Back to the list" CausesValidation="false" />
                </ItemTemplate>
            </asp:TemplateField>
        </Fields>
    </asp:DetailsView>
</fieldset>
