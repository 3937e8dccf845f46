using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using FenviTec.Common.UI;
using FenviTec.Common.Web.UI;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;
using FenviTec.Publisher.Data.Interfaces;
using FenviTec.Publisher.WebUI.Controllers;
using FenviTec.Publisher.WebUI.ViewsInterfaces;
using FenviTec.Publisher.WebUI.Windows;

namespace FenviTec.Publisher.WebUI.Windows
{
    /// <summary>
    /// Transaction Detail transaction detail child details view custom settings.
    /// </summary>
    public class UcDvTransactionDetailWindow : UcDvWindow<TransactionsDetails, TransactionsDetailsTransactionDetail>
    {
        /// <summary>
        /// Sets default parent link and return url fields.
        /// </summary>
        public UcDvTransactionDetailWindow()
        {
            // Set in the constructor so the value is in place before OnInit runs. The {0} is left
            // for string.Format to fill.
            LinkUrlFilterExpressions = "InvoiceNo={0}";
        }

        /// <summary>
        /// Loads the manager and sets up the dependencies.
        /// </summary>
        /// <param name="sender">This</param>
        /// <param name="e">Empty</param>
        public override void OnInit(object sender, EventArgs e)
        {
            // Em must be set before base.OnInit, which reads it for the new-record id and for
            // prev/next browsing.
            Em = new EmTransactionsDetail();

            base.OnInit(sender, e);
        }

        /// <summary>
        /// Repopulates the details view dr label for display.
        /// </summary>
        protected override void PopulateSelectedForeignValues()
        {
            // This runs only in read-only mode, when the record and product are both found.
            var transactionDetail = Em.SelectChildById(SelectedValue);
            if (transactionDetail == null) return;

            if (ProductIDLabel != null)
            {
                var emProducts = new EmProducts();
                var product = emProducts.SelectChildById(transactionDetail.ProductID);
                if (product != null)
                {
                    // The label shows "code: name", the same as the price history window.
                    ProductIDLabel.Text = string.Format("{0}: {1}", product.ProductCode, product.ProductName);
                }
            }
        }

        /// <summary>
        /// Sets drop downs on the details view.
        /// </summary>
        protected override void PopulateDropDownsFromEntityManagers()
        {
            // ProductId Population
            if (ProductIDField != null)
            {
                // define a control specific dm
                IEmBase<Products, ProductsProduct> productsDm = new EmProducts();
                // The "0" first-item value means AddValuesToDropDowns adds no blank item to this
                // list.
                PopulateDropDownListFromEntity(productsDm, null, productsDm.IdFieldName, productsDm.TextFieldNames,
                    ProductIDField, DropDownFirstText, "0");
            }
            // PriceID Population
            if (PriceIDField != null)
            {
                // define a control specific dm
                IEmBase<PriceHistories, PriceHistoriesPriceHistory> priceHistoriesDm = new EmPriceHistories();
                // The ids and texts of this list come from EmPriceHistories, so its values are
                // price history ids.
                PopulateDropDownListFromEntity(priceHistoriesDm, null, priceHistoriesDm.IdFieldName, priceHistoriesDm.TextFieldNames,
                    PriceIDField, DropDownFirstText, DropDownFirstValue);
            }
        }
        
        #region Page Controls
        /// <summary>Get or sets the Product ID drop down list.</summary>
        public DropDownList ProductIDField { get; set; }

        /// <summary>Get or sets the product label.</summary>
        public Label ProductIDLabel { get; set; }

        /// <summary>Get or sets the Price ID drop down list.</summary>
        public DropDownList PriceIDField { get; set; }

        /// <summary>Get or sets the price label.</summary>
        public Label PriceIDLabel { get; set; }
        #endregion Page Controls
    }
}
