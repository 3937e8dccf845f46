/*
 * Repeater window listing product prices that fills a drop-down in each data row with payment
 * options for that row's product. OnInit sets up an EmProductsPrices manager with the window's
 * filter expressions and hooks the repeater events before base initialisation. On each item bind
 * the product's price codes are fetched, sorted by Ordinal and listed by name with the merchant
 * code as value, or the drop-down is hidden when there are none.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using FenviTec.Common.Data.Constants;
using FenviTec.Common.System.Reflection;
using FenviTec.Common.Web.UI.WebControls;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;

namespace FenviTec.Publisher.WebUI.Windows
{
    /// <summary>
    /// Summary description for UcRepProductsPricesWindow
    /// </summary>
    public class UcRepProductsPricesWindow :
        UcRepWindow<ProductsPrices, ProductsProductPrices>
    {
        /// <summary>
        /// ID of the drop-down looked up inside each repeater item.
        /// </summary>
        public const string PayPalControlId = "PriceHistoryMerchantCode";

        public override void OnInit(Object sender, EventArgs e)
        {
            Em = new EmProductsPrices {DefaultFilterExpressions = FilterExpressions};

            // Handlers are attached only when a repeater exists; without one the window
            // initialises with no per-row drop-downs.
            if (RepeaterControl != null)
            {
                RepeaterControl.ItemDataBound +=
                    RepeaterControlItemDataBound;
                RepeaterControl.ItemCommand +=
                    RepeaterControlItemCommand;
            }

            base.OnInit(sender, e);
        }

        private void RepeaterControlItemDataBound(Object sender, RepeaterItemEventArgs e)
        {
            DropDownList ddlPayments;
            EmPriceHistoriesPriceCodes emPrices;
            List<PriceHistoriesPriceHistoryPriceCode> prices;
            StringBuilder sb;

            // Header, footer and separator rows have no data item, so only data rows continue.
            if (e.Item.ItemType != ListItemType.Item &&
                e.Item.ItemType != ListItemType.AlternatingItem)
            {
                return;
            }

            ddlPayments =
                (DropDownList) e.Item.FindControl(PayPalControlId);

            if (ddlPayments == null)
            {
                return;
            }

            // populate the payment types
            emPrices = new EmPriceHistoriesPriceCodes();

            sb = new StringBuilder();
            // Builds a name=value filter whose value is the row item's ID read by reflection, e.g.
            // a row with ID 17 gives a value part of 17.
            sb.AppendFormat("{0}={1}",
                            ReflectionUtility.GetPropertyName<PriceHistoriesPriceHistoryPriceCode, Int32>(i => i.ProductID),
                            e.Item.DataItem.GetType().GetProperty(
                                ReflectionUtility.GetPropertyName<ProductsProductPrices, Int32>(
                                    i => i.ID)).GetValue(e.Item.DataItem, null));

            prices = emPrices.Sort(
                emPrices.SelectPriceHistoriesPriceCodes(sb.ToString()),
                ReflectionUtility.GetPropertyName<PriceHistoriesPriceHistoryPriceCode, Int32>(i => i.Ordinal),
                OrderByDirections.Ascending);

            // No price codes means no payment choice, so the drop-down is hidden instead of shown
            // empty.
            if (prices.Count <= 0)
            {
                ddlPayments.Visible = false;
                return;
            }

            foreach (var i in prices)
            {
                // Names are HTML-decoded for display; the merchant code becomes the selected
                // value.
                var listItem = new ListItem(HttpContext.Current.Server.HtmlDecode(i.Name), i.MerchantCode);
                ddlPayments.Items.Add(listItem);
            }
        }

        private void RepeaterControlItemCommand(object source, RepeaterCommandEventArgs e)
        {
            PayPalButton btnDispatcher;
            String cmdName;

            btnDispatcher = (PayPalButton) e.CommandSource;
            cmdName = e.CommandName;
        }
    }
}
