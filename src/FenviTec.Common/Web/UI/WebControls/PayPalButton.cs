using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace FenviTec.Common.Web.UI.WebControls
{
    /// <summary>
    /// The button that sends a product price to PayPal; its command bubbles up to the
    /// containing Repeater like any <see cref="Button"/>'s, then the browser is sent to the
    /// PayPal checkout (the PayPal_Url setting) for the merchant code chosen in the drop-down
    /// named by <see cref="MerchantCodeControlID"/>.
    /// </summary>
    [ToolboxData("<{0}:PayPalButton runat=server />")]
    public class PayPalButton : Button
    {
        /// <summary>
        /// Gets or sets the ID of the drop-down list, in the button's naming container, whose
        /// selected value is the PayPal merchant code (the hosted button ID).
        /// </summary>
        public string MerchantCodeControlID { get; set; }

        /// <summary>
        /// Raises the command, then redirects to the PayPal checkout for the chosen merchant code;
        /// sends nothing when no merchant code is chosen.
        /// </summary>
        /// <param name="e">The command's name and argument.</param>
        protected override void OnCommand(CommandEventArgs e)
        {
            base.OnCommand(e);

            var merchantCodes = NamingContainer.FindControl(MerchantCodeControlID) as DropDownList;
            if (merchantCodes == null || string.IsNullOrEmpty(merchantCodes.SelectedValue))
            {
                return;
            }

            Page.Response.Redirect(ConfigurationManager.AppSettings["PayPal_Url"] + "?cmd=_s-xclick&hosted_button_id=" +
                                   HttpUtility.UrlEncode(merchantCodes.SelectedValue));
        }
    }
}
