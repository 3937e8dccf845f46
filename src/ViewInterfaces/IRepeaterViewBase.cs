/*
 * Extends the data-bound form contract with the Repeater control that renders the bound items.
 */
using System.Web.UI.WebControls;

namespace FenviTec.Publisher.WebUI.ViewsInterfaces
{
    // =========================================================================

    public interface IRepeaterViewBase : IDataBoundViewBase, IFormViewBase
    {
        Repeater RepeaterControl { get; set; }
    }
}
