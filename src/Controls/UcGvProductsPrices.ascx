<%@ Control Language="C#" Inherits="FenviTec.Publisher.WebUI.Windows.UcGvBase`2[[FenviTec.Publisher.Data.DataEntities.ProductsPrices, FenviTec.Publisher.WebUI],[FenviTec.Publisher.Data.DataEntities.ProductsProductPrices, FenviTec.Publisher.WebUI]]" %>
<%@ Import Namespace="FenviTec.Publisher.WebUI.Windows" %>
<script runat="server">
    protected override void OnInit(EventArgs e)
    {
        UcGridView = new UcGvProductsPricesEditWindow();
        base.OnInit(e);
    }
</script>
<fieldset id="FieldSet" runat="server">
    <asp:Label ID="ErrorContentLabel" runat="server" CssClass="error" />
    <asp:ObjectDataSource ID="DcDataSource" runat="server" TypeName="FenviTec.Publisher.Data.DataManagers.EmProductsPrices"
        DataObjectTypeName="FenviTec.Publisher.Data.DataEntities.ProductsProductPrices" SelectMethod="Select" UpdateMethod="Update">
        <SelectParameters>
            <asp:Parameter Name="SortExpression" Type="String" />
            <asp:Parameter Name="SortDirection" Type="String" />
            <asp:Parameter Name="FilterExpressions" Type="String" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:GridView ID="GvControl" runat="server" DataSourceID="DcDataSource" DataKeyNames="ID" AutoGenerateColumns="false" AllowSorting="true" AllowPaging="true">
        <Columns>
            <asp:BoundField DataField="ID" HeaderText="ID" ReadOnly="true" SortExpression="ID" />
            <asp:BoundField DataField="ProductCode" HeaderText="Code" SortExpression="ProductCode" />
            <asp:BoundField DataField="ProductName" HeaderText="Name" SortExpression="ProductName" />
            <asp:BoundField DataField="CostPrice" HeaderText="Cost price" SortExpression="CostPrice" />
            <asp:BoundField DataField="Name" HeaderText="Price" ReadOnly="true" SortExpression="Name" />
            <asp:BoundField DataField="Price" HeaderText="Amount" ReadOnly="true" SortExpression="Price" />
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:Button ID="LinkButton" runat="server" CommandName="Link" CommandArgument='<%# Eval("Code") %>' Text="Price histories" CausesValidation="false" />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:CommandField ShowEditButton="true" ShowSelectButton="true" />
        </Columns>
    </asp:GridView>
</fieldset>
