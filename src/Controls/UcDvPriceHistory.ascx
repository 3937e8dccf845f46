<%@ Control Language="C#" Inherits="FenviTec.Publisher.WebUI.Windows.UcDvBase`2[[FenviTec.Publisher.Data.DataEntities.PriceHistories, FenviTec.Publisher.WebUI],[FenviTec.Publisher.Data.DataEntities.PriceHistoriesPriceHistory, FenviTec.Publisher.WebUI]]" %>
<%@ Import Namespace="FenviTec.Publisher.WebUI.Windows" %>
<script runat="server">
    protected override void OnInit(EventArgs e)
    {
        // the grid's filters name the joined fields (Code, ProductCatID, ...) that a price history lacks:
        // with its ID given, the window keeps the grid's sort and browses all the price histories
        int id;
        int.TryParse(Request.QueryString["ID"], out id);
        UcDetailsView = new UcDvPriceHistoryDetailWindow
        {
            SelectedValue = id,
            SortExpression = Request.QueryString["SortExpression"],
            SortDirection = Request.QueryString["SortDirection"]
        };
        base.OnInit(e);
    }
</script>
<fieldset id="FieldSet" runat="server">
    <asp:Label ID="ErrorContentLabel" runat="server" CssClass="error" />
    <asp:ObjectDataSource ID="DcDataSource" runat="server" TypeName="FenviTec.Publisher.Data.DataManagers.EmPriceHistories"
        DataObjectTypeName="FenviTec.Publisher.Data.DataEntities.PriceHistoriesPriceHistory" SelectMethod="SelectById" UpdateMethod="Update" InsertMethod="Insert">
        <SelectParameters>
            <asp:Parameter Name="ID" Type="Int32" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:DetailsView ID="DvControl" runat="server" DataSourceID="DcDataSource" DataKeyNames="ID" AutoGenerateRows="false">
        <Fields>
            <asp:BoundField DataField="ID" HeaderText="ID" ReadOnly="true" InsertVisible="false" />
            <asp:TemplateField HeaderText="Product" SortExpression="ProductID">
                <ItemTemplate><asp:Label ID="ProductIDLabel" runat="server" /></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="ProductIDField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("ProductID") %>' /></EditItemTemplate>
                <InsertItemTemplate><asp:DropDownList ID="ProductIDField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("ProductID") %>' /></InsertItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField HeaderText="Price code" SortExpression="PriceID">
                <ItemTemplate><asp:Label ID="PriceIDLabel" runat="server" /></ItemTemplate>
                <EditItemTemplate><asp:DropDownList ID="PriceIDField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("PriceID") %>' /></EditItemTemplate>
                <InsertItemTemplate><asp:DropDownList ID="PriceIDField" runat="server" OnInit="DropDownInit" SelectedValue='<%# Bind("PriceID") %>' /></InsertItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="Price" HeaderText="Price" />
            <asp:BoundField DataField="MerchantCode" HeaderText="Merchant code" />
            <asp:BoundField DataField="Ordinal" HeaderText="Ordinal" />
            <asp:BoundField DataField="StartDateTime" HeaderText="Starts" />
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
