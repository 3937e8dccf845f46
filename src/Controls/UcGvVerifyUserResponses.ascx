<%@ Control Language="C#" Inherits="FenviTec.Publisher.WebUI.Windows.UcGvBase`2[[FenviTec.Publisher.Data.DataEntities.VerifyUserResponses, FenviTec.Publisher.WebUI],[FenviTec.Publisher.Data.DataEntities.VerifyUserResponsesVerifyUserResponse, FenviTec.Publisher.WebUI]]" %>
<%@ Import Namespace="FenviTec.Publisher.WebUI.Windows" %>
<script runat="server">
    protected override void OnInit(EventArgs e)
    {
        UcGridView = new UcGvVerifyUserResponsesWindow();
        base.OnInit(e);
    }
</script>
<fieldset id="FieldSet" runat="server">
    <asp:Label ID="ErrorContentLabel" runat="server" CssClass="error" />
    <asp:ObjectDataSource ID="DcDataSource" runat="server" TypeName="FenviTec.Publisher.Data.DataManagers.EmVerifyUserResponses"
        DataObjectTypeName="FenviTec.Publisher.Data.DataEntities.VerifyUserResponsesVerifyUserResponse" SelectMethod="Select">
        <SelectParameters>
            <asp:Parameter Name="SortExpression" Type="String" />
            <asp:Parameter Name="SortDirection" Type="String" />
            <asp:Parameter Name="FilterExpressions" Type="String" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:GridView ID="GvControl" runat="server" DataSourceID="DcDataSource" DataKeyNames="ID" AutoGenerateColumns="false" AllowSorting="true" AllowPaging="true">
        <Columns>
            <asp:BoundField DataField="ID" HeaderText="ID" SortExpression="ID" />
            <asp:BoundField DataField="PersonID" HeaderText="Person ID" SortExpression="PersonID" />
            <asp:TemplateField HeaderText="Date" SortExpression="ResponseDateTime">
                <ItemTemplate><%# Eval("ResponseDateTime", "{0:dd/MM/yyyy HH:mm}") %></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="Response" HeaderText="Response" SortExpression="Response" />
            <asp:CheckBoxField DataField="Verified" HeaderText="Verified" SortExpression="Verified" />
            <%-- the last header cell shows the page number --%>
            <asp:TemplateField />
        </Columns>
    </asp:GridView>
</fieldset>
