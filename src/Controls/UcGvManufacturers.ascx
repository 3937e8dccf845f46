<%@ Control Language="C#" Inherits="FenviTec.Publisher.WebUI.Windows.UcGvBase`2[[FenviTec.Publisher.Data.DataEntities.Manufacturers, FenviTec.Publisher.WebUI],[FenviTec.Publisher.Data.DataEntities.ManufacturersManufacturer, FenviTec.Publisher.WebUI]]" %>
<%@ Import Namespace="FenviTec.Publisher.WebUI.Windows" %>
<script runat="server">
    protected override void OnInit(EventArgs e)
    {
        UcGridView = new UcGvManufacturersEditWindow();
        base.OnInit(e);
    }
</script>
<fieldset id="FieldSet" runat="server">
    <asp:Label ID="ErrorContentLabel" runat="server" CssClass="error" />
    <asp:ObjectDataSource ID="DcDataSource" runat="server" TypeName="FenviTec.Publisher.Data.DataManagers.EmManufacturers"
        DataObjectTypeName="FenviTec.Publisher.Data.DataEntities.ManufacturersManufacturer" SelectMethod="Select" UpdateMethod="Update">
        <SelectParameters>
            <asp:Parameter Name="SortExpression" Type="String" />
            <asp:Parameter Name="SortDirection" Type="String" />
            <asp:Parameter Name="FilterExpressions" Type="String" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:GridView ID="GvControl" runat="server" DataSourceID="DcDataSource" DataKeyNames="ID" AutoGenerateColumns="false" AllowSorting="true" AllowPaging="true">
        <Columns>
            <asp:BoundField DataField="ID" HeaderText="ID" ReadOnly="true" SortExpression="ID" />
            <asp:BoundField DataField="ManufacturerName" HeaderText="Name" SortExpression="ManufacturerName" />
            <asp:BoundField DataField="Website" HeaderText="Website" SortExpression="Website" />
            <asp:BoundField DataField="TelNo" HeaderText="Tel. no." SortExpression="TelNo" />
            <asp:CommandField ShowEditButton="true" ShowSelectButton="true" />
        </Columns>
    </asp:GridView>
</fieldset>
