<%@ Control Language="C#" Inherits="FenviTec.Publisher.WebUI.Windows.UcDvBase`2[[FenviTec.Publisher.Data.DataEntities.TransactionHeaders, FenviTec.Publisher.WebUI],[FenviTec.Publisher.Data.DataEntities.TransactionHeadersTransactionHeader, FenviTec.Publisher.WebUI]]" %>
<%@ Import Namespace="FenviTec.Publisher.WebUI.Windows" %>
<script runat="server">
    protected override void OnInit(EventArgs e)
    {
        // the transactions grid sits outside the DetailsView, so the window gets it here;
        // a Link goes to LinkUrl with the transactions of the same invoice ({1}: the Link's argument)
        UcDetailsView = new UcDvTransactionHeaderDetailWindow
                            {
                                GvDataSource = GvDataSource,
                                GvControl = GvControl,
                                LinkUrlFilterExpressions = "InvoiceNo={1}"
                            };
        base.OnInit(e);
    }

    protected override void OnPreRender(EventArgs e)
    {
        // a header being inserted has no transactions yet
        GvControl.Visible = DvControl.CurrentMode != DetailsViewMode.Insert;
        base.OnPreRender(e);
    }
</script>
<fieldset id="FieldSet" runat="server">
    <asp:Label ID="ErrorContentLabel" runat="server" CssClass="error" />
    <asp:ObjectDataSource ID="DcDataSource" runat="server" TypeName="FenviTec.Publisher.Data.DataManagers.EmTransactionHeaders"
        DataObjectTypeName="FenviTec.Publisher.Data.DataEntities.TransactionHeadersTransactionHeader" SelectMethod="SelectById" UpdateMethod="Update" InsertMethod="Insert">
        <SelectParameters>
            <asp:Parameter Name="ID" Type="Int32" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:DetailsView ID="DvControl" runat="server" DataSourceID="DcDataSource" DataKeyNames="ID" AutoGenerateRows="false">
        <Fields>
            <asp:BoundField DataField="ID" HeaderText="ID" ReadOnly="true" InsertVisible="false" />
            <asp:BoundField DataField="InvoiceNo" HeaderText="Invoice" />
            <asp:TemplateField HeaderText="Status" SortExpression="TranStatusID">
                <ItemTemplate><asp:Label ID="TransStatusLabel" runat="server" Text='<%# Eval("TranStatusID") %>' /></ItemTemplate>
                <EditItemTemplate>
                    <asp:DropDownList ID="TranStatusIDField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("TranStatusID") %>'>
                        <asp:ListItem Value="0" Text="N/A" /><asp:ListItem Value="1" Text="1" /><asp:ListItem Value="2" Text="2" />
                    </asp:DropDownList>
                </EditItemTemplate>
                <InsertItemTemplate>
                    <asp:DropDownList ID="TranStatusIDField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("TranStatusID") %>'>
                        <asp:ListItem Value="0" Text="N/A" /><asp:ListItem Value="1" Text="1" /><asp:ListItem Value="2" Text="2" />
                    </asp:DropDownList>
                </InsertItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Date" SortExpression="TransactionDateTime">
                <ItemTemplate><asp:Label ID="TransactionDateLabel" runat="server" Text='<%# Eval("TransactionDateTime") %>' /></ItemTemplate>
                <EditItemTemplate>
                    <asp:TextBox ID="TransactionDateField" runat="server" Text='<%# Bind("TransactionDateTime") %>' />
                    <ajax:CalendarExtender ID="TransactionDateCalendar" runat="server" TargetControlID="TransactionDateField" />
                </EditItemTemplate>
                <InsertItemTemplate>
                    <asp:TextBox ID="TransactionDateField" runat="server" Text='<%# Bind("TransactionDateTime") %>' />
                    <ajax:CalendarExtender ID="TransactionDateCalendar" runat="server" TargetControlID="TransactionDateField" />
                </InsertItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Start" SortExpression="StartDateTime">
                <ItemTemplate><asp:Label ID="StartDateLabel" runat="server" Text='<%# Eval("StartDateTime") %>' /></ItemTemplate>
                <EditItemTemplate>
                    <asp:TextBox ID="StartDateField" runat="server" Text='<%# Bind("StartDateTime") %>' />
                    <ajax:CalendarExtender ID="StartDateCalendar" runat="server" TargetControlID="StartDateField" />
                </EditItemTemplate>
                <InsertItemTemplate>
                    <asp:TextBox ID="StartDateField" runat="server" Text='<%# Bind("StartDateTime") %>' />
                    <ajax:CalendarExtender ID="StartDateCalendar" runat="server" TargetControlID="StartDateField" />
                </InsertItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Organisation" SortExpression="OrgID">
                <ItemTemplate><asp:Label ID="OrgLabel" runat="server" /></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="OrgIDField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("OrgID") %>' /></EditItemTemplate>
                <InsertItemTemplate><asp:DropDownList ID="OrgIDField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("OrgID") %>' /></InsertItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Person" SortExpression="PersonID">
                <ItemTemplate><asp:Label ID="PersonLabel" runat="server" /></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="PersonIDField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("PersonID") %>' /></EditItemTemplate>
                <InsertItemTemplate><asp:DropDownList ID="PersonIDField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("PersonID") %>' /></InsertItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Delivery organisation" SortExpression="DelOrgID">
                <ItemTemplate><asp:Label ID="DelOrgLabel" runat="server" /></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="DelOrgIDField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("DelOrgID") %>' /></EditItemTemplate>
                <InsertItemTemplate><asp:DropDownList ID="DelOrgIDField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("DelOrgID") %>' /></InsertItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Delivery person" SortExpression="DelPersonID">
                <ItemTemplate><asp:Label ID="DelPersonLabel" runat="server" /></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="DelPersonIDField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("DelPersonID") %>' /></EditItemTemplate>
                <InsertItemTemplate><asp:DropDownList ID="DelPersonIDField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("DelPersonID") %>' /></InsertItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Title" SortExpression="Title">
                <ItemTemplate><%# Eval("Title") %></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="TitleField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("Title") %>' /></EditItemTemplate>
                <InsertItemTemplate><asp:DropDownList ID="TitleField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("Title") %>' /></InsertItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="Name" HeaderText="Name" />
            <asp:BoundField DataField="Surname" HeaderText="Surname" />
            <asp:BoundField DataField="LocationID" HeaderText="Location ID" />
            <asp:BoundField DataField="Notes" HeaderText="Notes" />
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
    <asp:ObjectDataSource ID="GvDataSource" runat="server" TypeName="FenviTec.Publisher.Data.DataManagers.EmTransactions" SelectMethod="Select">
        <SelectParameters>
            <asp:Parameter Name="SortExpression" Type="String" />
            <asp:Parameter Name="SortDirection" Type="String" />
            <asp:Parameter Name="FilterExpressions" Type="String" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:GridView ID="GvControl" runat="server" DataSourceID="GvDataSource" DataKeyNames="ID" AutoGenerateColumns="false" ShowFooter="true"
        Caption="Transactions" EmptyDataText="No transactions.">
        <Columns>
            <asp:BoundField DataField="ID" HeaderText="ID" />
            <asp:BoundField DataField="Description" HeaderText="Description" FooterText="Total" />
            <asp:TemplateField HeaderText="Units">
                <ItemTemplate><%# Eval("Units", "{0:F4}") %></ItemTemplate>
                <FooterTemplate><asp:Label ID="TotalUnitsLabel" runat="server" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Amount">
                <ItemTemplate><%# Eval("Amount", "{0:F2}") %></ItemTemplate>
                <FooterTemplate><asp:Label ID="TotalAmountLabel" runat="server" /></FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:LinkButton ID="LinkButton" runat="server" CommandName="Link" CommandArgument='<%# Eval("InvoiceNo") %>' Text="Detail" CausesValidation="false" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</fieldset>
