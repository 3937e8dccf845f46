<%@ Control Language="C#" Inherits="FenviTec.Publisher.WebUI.Windows.UcGvBase`2[[FenviTec.Publisher.Data.DataEntities.PriceHistoriesPriceCode, FenviTec.Publisher.WebUI],[FenviTec.Publisher.Data.DataEntities.PriceHistoriesPriceHistoryPriceCode, FenviTec.Publisher.WebUI]]" %>
<%@ Import Namespace="FenviTec.Publisher.WebUI.Windows" %>
<%@ Import Namespace="FenviTec.Publisher.Data.DataEntities" %>
<%@ Import Namespace="FenviTec.Publisher.Data.DataManagers" %>
<script runat="server">
    protected override void OnInit(EventArgs e)
    {
        // the window fills the other drop-downs; the model numbers come from the products
        ModelNoField.Items.Add(new ListItem("Please select...", string.Empty));
        foreach (ProductsProduct product in new EmProducts().Select("ModelNo", "Ascending", null))
        {
            if (!string.IsNullOrEmpty(product.ModelNo) && ModelNoField.Items.FindByValue(product.ModelNo) == null)
            {
                ModelNoField.Items.Add(product.ModelNo);
            }
        }

        UcGridView = new UcGvPriceHistoriesEditWindow
        {
            LocationField = LocationField,
            ModelNoField = ModelNoField,
            ProductCatField = ProductCatField,
            ProductSubCatField = ProductSubCatField,
            PriceField = PriceField,
            ProductField = ProductField,
            SupplierField = SupplierField,
            ManufacturerField = ManufacturerField
        };
        base.OnInit(e);
    }
</script>
<fieldset id="FieldSet" runat="server">
    <asp:Label ID="ErrorContentLabel" runat="server" CssClass="error" />
    <asp:Button ID="SearchShowButton" runat="server" Text="Search" CausesValidation="false" />
    <div id="SearchPanel" runat="server" visible="false" class="search">
        <label>Location <asp:DropDownList ID="LocationField" runat="server" AutoPostBack="true" /></label>
        <label>Model no. <asp:DropDownList ID="ModelNoField" runat="server" /></label>
        <label>Category <asp:DropDownList ID="ProductCatField" runat="server" /></label>
        <label>Sub-category <asp:DropDownList ID="ProductSubCatField" runat="server" /></label>
        <label>Price <asp:DropDownList ID="PriceField" runat="server" /></label>
        <label>Product <asp:DropDownList ID="ProductField" runat="server" /></label>
        <label>Supplier <asp:DropDownList ID="SupplierField" runat="server" /></label>
        <label>Manufacturer <asp:DropDownList ID="ManufacturerField" runat="server" /></label>
        <asp:Button ID="SearchSubmitButton" runat="server" Text="Find" CausesValidation="false" />
        <asp:Button ID="SearchClearButton" runat="server" Text="Clear" CausesValidation="false" />
        <asp:Button ID="SearchCancelButton" runat="server" Text="Close" CausesValidation="false" />
    </div>
    <asp:ObjectDataSource ID="DcDataSource" runat="server" TypeName="FenviTec.Publisher.Data.DataManagers.EmPriceHistoriesPriceCodes"
        DataObjectTypeName="FenviTec.Publisher.Data.DataEntities.PriceHistoriesPriceHistoryPriceCode" SelectMethod="Select" UpdateMethod="Update">
        <SelectParameters>
            <asp:Parameter Name="SortExpression" Type="String" />
            <asp:Parameter Name="SortDirection" Type="String" />
            <asp:Parameter Name="FilterExpressions" Type="String" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:GridView ID="GvControl" runat="server" DataSourceID="DcDataSource" DataKeyNames="ID" AutoGenerateColumns="false" AllowSorting="true" AllowPaging="true">
        <Columns>
            <asp:BoundField DataField="ID" HeaderText="ID" ReadOnly="true" SortExpression="ID" />
            <asp:BoundField DataField="ProductCode" HeaderText="Product" ReadOnly="true" SortExpression="ProductCode" />
            <asp:BoundField DataField="ProductName" HeaderText="Name" ReadOnly="true" SortExpression="ProductName" />
            <asp:BoundField DataField="Code" HeaderText="Price code" ReadOnly="true" SortExpression="Code" />
            <asp:BoundField DataField="Price" HeaderText="Price" SortExpression="Price" />
            <asp:BoundField DataField="MerchantCode" HeaderText="Merchant code" SortExpression="MerchantCode" />
            <asp:BoundField DataField="Ordinal" HeaderText="Ordinal" SortExpression="Ordinal" />
            <asp:BoundField DataField="StartDateTime" HeaderText="Starts" SortExpression="StartDateTime" />
            <asp:CommandField ShowEditButton="true" ShowSelectButton="true" />
        </Columns>
    </asp:GridView>
</fieldset>
