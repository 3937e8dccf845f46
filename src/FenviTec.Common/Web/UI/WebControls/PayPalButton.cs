using System.Web.UI;
using System.Web.UI.WebControls;

namespace FenviTec.Common.Web.UI.WebControls
{
    /// <summary>
    /// The button that sends a product price to PayPal; its command bubbles up to the
    /// containing Repeater like any <see cref="Button"/>'s.
    /// </summary>
    [ToolboxData("<{0}:PayPalButton runat=server />")]
    public class PayPalButton : Button
    {
    }
}
