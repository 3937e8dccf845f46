<%@ Control Language="C#" Inherits="FenviTec.Publisher.WebUI.Windows.UcGvBase`2[[FenviTec.Publisher.Data.DataEntities.LogEntries, FenviTec.Publisher.WebUI],[FenviTec.Publisher.Data.DataEntities.LogEntriesLogEntry, FenviTec.Publisher.WebUI]]" %>
<%@ Import Namespace="FenviTec.Publisher.WebUI.Windows" %>
<script runat="server">
    protected override void OnInit(EventArgs e)
    {
        UcGridView = new UcGvLogEntriesWindow();
        base.OnInit(e);
    }
</script>
<fieldset id="FieldSet" runat="server">
    <asp:Label ID="ErrorContentLabel" runat="server" CssClass="error" />
    <asp:ObjectDataSource ID="DcDataSource" runat="server" TypeName="FenviTec.Publisher.Data.DataManagers.EmLogEntries"
        DataObjectTypeName="FenviTec.Publisher.Data.DataEntities.LogEntriesLogEntry" SelectMethod="Select">
        <SelectParameters>
            <asp:Parameter Name="SortExpression" Type="String" />
            <asp:Parameter Name="SortDirection" Type="String" />
            <asp:Parameter Name="FilterExpressions" Type="String" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:GridView ID="GvControl" runat="server" DataSourceID="DcDataSource" DataKeyNames="ID" AutoGenerateColumns="false" AllowSorting="true" AllowPaging="true">
        <Columns>
            <asp:BoundField DataField="ID" HeaderText="ID" SortExpression="ID" />
            <asp:TemplateField HeaderText="Date" SortExpression="LogDateTime">
                <ItemTemplate><%# Eval("LogDateTime", "{0:dd/MM/yyyy HH:mm}") %></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="Level" HeaderText="Level" SortExpression="Level" />
            <asp:BoundField DataField="Source" HeaderText="Source" SortExpression="Source" />
            <asp:BoundField DataField="Message" HeaderText="Message" SortExpression="Message" />
            <asp:BoundField DataField="PersonID" HeaderText="Person ID" SortExpression="PersonID" />
            <%-- the last header cell shows the page number --%>
            <asp:TemplateField />
        </Columns>
    </asp:GridView>
</fieldset>
