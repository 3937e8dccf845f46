<%@ Control Language="C#" Inherits="FenviTec.Publisher.WebUI.Windows.UcRepeaterBase`2[[FenviTec.Publisher.Data.DataEntities.ProductsPrices, FenviTec.Publisher.WebUI],[FenviTec.Publisher.Data.DataEntities.ProductsProductPrices, FenviTec.Publisher.WebUI]]" %>
<%@ Import Namespace="FenviTec.Publisher.WebUI.Windows" %>
<script runat="server">
    protected override void OnInit(EventArgs e)
    {
        UcRepeaterView = new UcRepProductsPricesWindow();
        base.OnInit(e);
    }

    protected string Text(string field)
    {
        return Server.HtmlEncode(Convert.ToString(Eval(field)));
    }
</script>
<fieldset id="FieldSet" runat="server">
    <asp:Label ID="ErrorContentLabel" runat="server" CssClass="error" />
    <asp:ObjectDataSource ID="DcDataSource" runat="server" TypeName="FenviTec.Publisher.Data.DataManagers.EmProductsPrices" SelectMethod="Select">
        <SelectParameters>
            <asp:Parameter Name="SortExpression" Type="String" />
            <asp:Parameter Name="SortDirection" Type="String" />
            <asp:Parameter Name="FilterExpressions" Type="String" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:Repeater ID="RepeaterControl" runat="server" DataSourceID="DcDataSource">
        <HeaderTemplate><ul class="products"></HeaderTemplate>
        <ItemTemplate>
            <li class="product">
                <h2><%# Text("ProductName") %></h2>
                <p><%# Text("ProductDescription") %></p>
                <p>Code <%# Text("ProductCode") %>, model <%# Text("ModelNo") %></p>
                <asp:DropDownList ID="PriceHistoryMerchantCode" runat="server" />
                <fc:PayPalButton ID="PayPalButton" runat="server" MerchantCodeControlID="PriceHistoryMerchantCode" Text="Buy" CommandName="Buy" CommandArgument='<%# Text("ID") %>' CausesValidation="false" />
            </li>
        </ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
</fieldset>
