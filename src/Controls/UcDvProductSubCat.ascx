<%@ Control Language="C#" Inherits="FenviTec.Publisher.WebUI.Windows.UcDvBase`2[[FenviTec.Publisher.Data.DataEntities.ProductSubCats, FenviTec.Publisher.WebUI],[FenviTec.Publisher.Data.DataEntities.ProductSubCatsProductSubCat, FenviTec.Publisher.WebUI]]" %>
<%@ Import Namespace="FenviTec.Publisher.WebUI.Windows" %>
<script runat="server">
    protected override void OnInit(EventArgs e)
    {
        UcDetailsView = new UcDvProductSubCatDetailWindow();
        base.OnInit(e);
    }
</script>
<fieldset id="FieldSet" runat="server">
    <asp:Label ID="ErrorContentLabel" runat="server" CssClass="error" />
    <asp:ObjectDataSource ID="DcDataSource" runat="server" TypeName="FenviTec.Publisher.Data.DataManagers.EmProductSubCats"
        DataObjectTypeName="FenviTec.Publisher.Data.DataEntities.ProductSubCatsProductSubCat" SelectMethod="SelectById" UpdateMethod="Update" InsertMethod="Insert">
        <SelectParameters>
            <asp:Parameter Name="ID" Type="Int32" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:DetailsView ID="DvControl" runat="server" DataSourceID="DcDataSource" DataKeyNames="ID" AutoGenerateRows="false">
        <Fields>
            <asp:BoundField DataField="ID" HeaderText="ID" ReadOnly="true" InsertVisible="false" />
            <asp:BoundField DataField="ProductCatID" HeaderText="Category ID" />
            <asp:BoundField DataField="Name" HeaderText="Name" />
            <asp:BoundField DataField="Description" HeaderText="Description" />
            <asp:BoundField DataField="Ordinal" HeaderText="Ordinal" />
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
