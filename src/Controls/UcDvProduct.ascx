<%@ Control Language="C#" Inherits="FenviTec.Publisher.WebUI.Windows.UcDvBase`2[[FenviTec.Publisher.Data.DataEntities.Products, FenviTec.Publisher.WebUI],[FenviTec.Publisher.Data.DataEntities.ProductsProduct, FenviTec.Publisher.WebUI]]" %>
<%@ Import Namespace="FenviTec.Publisher.WebUI.Windows" %>
<script runat="server">
    protected override void OnInit(EventArgs e)
    {
        UcDetailsView = new UcDvProductDetailWindow();
        base.OnInit(e);
    }
</script>
<fieldset id="FieldSet" runat="server">
    <asp:Label ID="ErrorContentLabel" runat="server" CssClass="error" />
    <asp:ObjectDataSource ID="DcDataSource" runat="server" TypeName="FenviTec.Publisher.Data.DataManagers.EmProducts"
        DataObjectTypeName="FenviTec.Publisher.Data.DataEntities.ProductsProduct" SelectMethod="SelectById" UpdateMethod="Update" InsertMethod="Insert">
        <SelectParameters>
            <asp:Parameter Name="ID" Type="Int32" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:DetailsView ID="DvControl" runat="server" DataSourceID="DcDataSource" DataKeyNames="ID" AutoGenerateRows="false">
        <Fields>
            <asp:BoundField DataField="ID" HeaderText="ID" ReadOnly="true" InsertVisible="false" />
            <asp:BoundField DataField="ProductCode" HeaderText="Code" />
            <asp:BoundField DataField="ProductName" HeaderText="Name" />
            <asp:BoundField DataField="ProductDescription" HeaderText="Description" />
            <asp:BoundField DataField="ModelNo" HeaderText="Model no." />
            <asp:BoundField DataField="SerialNo" HeaderText="Serial no." />
            <asp:TemplateField HeaderText="Category" SortExpression="ProductCatID">
                <ItemTemplate><asp:Label ID="ProductCatIDLabel" runat="server" /></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ProductCatIDField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("ProductCatID") %>' /></EditItemTemplate>
                <InsertItemTemplate><asp:DropDownList ID="ProductCatIDField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("ProductCatID") %>' /></InsertItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Sub-category" SortExpression="ProductSubCatID">
                <ItemTemplate><asp:Label ID="ProductSubCatIDLabel" runat="server" /></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ProductSubCatIDField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("ProductSubCatID") %>' /></EditItemTemplate>
                <InsertItemTemplate><asp:DropDownList ID="ProductSubCatIDField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("ProductSubCatID") %>' /></InsertItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Manufacturer" SortExpression="ManufacturerID">
                <ItemTemplate><asp:Label ID="ManufacturerIDLabel" runat="server" /></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ManufacturerIDField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("ManufacturerID") %>' /></EditItemTemplate>
                <InsertItemTemplate><asp:DropDownList ID="ManufacturerIDField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("ManufacturerID") %>' /></InsertItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Supplier" SortExpression="SupplierID">
                <ItemTemplate><asp:Label ID="SupplierIDLabel" runat="server" /></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="SupplierIDField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("SupplierID") %>' /></EditItemTemplate>
                <InsertItemTemplate><asp:DropDownList ID="SupplierIDField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("SupplierID") %>' /></InsertItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Country of origin" SortExpression="CountryOfOriginID">
                <ItemTemplate><asp:Label ID="CountryOfOriginIDLabel" runat="server" /></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="CountryOfOriginIDField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("CountryOfOriginID") %>' /></EditItemTemplate>
                <InsertItemTemplate><asp:DropDownList ID="CountryOfOriginIDField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("CountryOfOriginID") %>' /></InsertItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="LocationID" HeaderText="Location ID" />
            <asp:BoundField DataField="CaseWeight" HeaderText="Case weight" />
            <asp:BoundField DataField="CostPrice" HeaderText="Cost price" />
            <asp:BoundField DataField="PatAutoTest" HeaderText="PAT test" />
            <asp:BoundField DataField="Purchased" HeaderText="Purchased" />
            <asp:BoundField DataField="Disposed" HeaderText="Disposed" />
            <asp:BoundField DataField="ProductNotes" HeaderText="Notes" />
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
