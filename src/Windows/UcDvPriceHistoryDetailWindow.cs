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
            var entity = Em.SelectChildById(SelectedValue);
            if (entity == null) return;
            if (ProductIDLabel != null)
            {
                EmProducts ppemproducts = new EmProducts();
                var entityproduct = ppemproducts.SelectChildById(entity.ProductID);
                if (entityproduct != null) ProductIDLabel.Text = string.Format("{0}: {1}", entityproduct.ProductCode,entityproduct.ProductName);
            }
            if (PriceIDLabel != null)
            {
                EmPrices ppemprices = new EmPrices();var entityprice = ppemprices.SelectChildById(entity.PriceID);
                if (entityprice != null) PriceIDLabel.Text = entityprice.Name;
            }
        }
        protected override void PopulateDropDownsFromEntityManagers()
        {
            if (ProductIDField != null)
            {
                IEmBase<Products, ProductsProduct> ppemproducts = new EmProducts();
                UcFormWindow.PopulateDropDownListFromEntity(ppemproducts, null, ppemproducts.IdFieldName, ppemproducts.TextFieldNames,
                    ProductIDField, DropDownFirstText, "0");
            }
            if (PriceIDField != null)
            {
                IEmBase<Prices, PricesPrice> ppemprices = new EmPrices();UcFormWindow.PopulateDropDownListFromEntity(ppemprices, null, ppemprices.IdFieldName, ppemprices.TextFieldNames,
                    PriceIDField, DropDownFirstText, DropDownFirstValue);
            }
        }
    }
}
