/*
 * Detail view for price history records that shows the product and price references as readable
 * text. OnInit installs the price history manager before the base runs. The drop-downs are filled
 * from the product and price managers, and the read-only labels are filled by looking up the
 * selected record's ProductID and PriceID.
 */
using System;
using System.Web.UI.WebControls;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;
using FenviTec.Publisher.Data.Interfaces;
using FenviTec.Publisher.WebUI.Controllers;

namespace FenviTec.Publisher.WebUI.Windows
{
    public class UcDvPriceHistoryDetailWindow : UcDvWindow<PriceHistories, PriceHistoriesPriceHistory>
    {
        public DropDownList ProductIDField { get; set; }
        public Label ProductIDLabel { get; set; }
        public DropDownList PriceIDField { get; set; }
        public Label PriceIDLabel { get; set; }

        public override void OnInit(object sender, EventArgs e)
        {
            Em = new EmPriceHistories();
            base.OnInit(sender, e);
        }
        protected override void PopulateSelectedForeignValues()
        {
            // SelectedValue identifies the record shown; if it is not found, both labels keep
            // their current text.
            var entity = Em.SelectChildById(SelectedValue);
            if (entity == null) return;
            if (ProductIDLabel != null)
            {
                EmProducts emProducts = new EmProducts();
                var entityProduct = emProducts.SelectChildById(entity.ProductID);
                // A product with code P1 and name Book shows as "P1: Book"; a product that is not
                // found leaves the label unchanged.
                if (entityProduct != null) ProductIDLabel.Text = string.Format("{0}: {1}", entityProduct.ProductCode,entityProduct.ProductName);
            }
            if (PriceIDLabel != null)
            {
                EmPrices emPrices = new EmPrices();
                var entityPrice = emPrices.SelectChildById(entity.PriceID);
                if (entityPrice != null) PriceIDLabel.Text = entityPrice.Name;
            }
        }
        protected override void PopulateDropDownsFromEntityManagers()
        {
            if (ProductIDField != null)
            {
                IEmBase<Products, ProductsProduct> emProducts = new EmProducts();
                // The product list always gets "0" as the value of its first entry, while the
                // price list uses the configurable DropDownFirstValue.
                UcFormWindow.PopulateDropDownListFromEntity(emProducts, null, emProducts.IdFieldName, emProducts.TextFieldNames,
                    ProductIDField, DropDownFirstText, "0");
            }
            if (PriceIDField != null)
            {
                IEmBase<Prices, PricesPrice> emPrices = new EmPrices();
                UcFormWindow.PopulateDropDownListFromEntity(emPrices, null, emPrices.IdFieldName, emPrices.TextFieldNames,
                    PriceIDField, DropDownFirstText, DropDownFirstValue);
            }
        }
    }
}
