using System;
using System.Web;
using System.Web.UI; 
using FenviTec.Common.Web.UI;
using FenviTec.Common.UI;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;
using FenviTec.Publisher.Data.Interfaces;
using FenviTec.Publisher.WebUI.Controllers;
using AjaxControlToolkit;

namespace FenviTec.Publisher.WebUI.Windows
{
    /// <summary>
    /// Gridview custom settings for prices and supplier prices.
    /// </summary>
    public class UcGvProductsPricesEditWindow : UcGvProductsEditWindowBase<ProductsPrices, ProductsProductPrices>
    {
        /// <summary>
        /// Sets the dependency controller and the link settings.
        /// </summary>
        /// <param name="sender">This</param>
        /// <param name="e">Empty</param>
        public override void OnInit(object sender, EventArgs e)
        {
            Em = new EmProductsPrices();

            // Both placeholders are filled from the linked row: the first with the product ID, the
            // second with the code. The manager and the pattern are set before base.OnInit runs.
            LinkUrlFilterExpressions = "ProductID={0} and Code={1}";
            base.OnInit(sender, e);
        }
    }
}
