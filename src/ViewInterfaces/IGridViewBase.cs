/*
 * Extends the data-bound form contract with a GridView and a search panel. The panel has buttons
 * to submit, clear, cancel and show the search.
 */
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace FenviTec.Publisher.WebUI.ViewsInterfaces
{
    // =========================================================================

    public interface IGridViewBase : IDataBoundViewBase, IFormViewBase
    {
        GridView GvControl { get; set; }

        HtmlGenericControl SearchPanel { get; set; }
        Button SearchSubmitButton { get; set; }
        Button SearchClearButton { get; set; }
        Button SearchCancelButton { get; set; }
        Button SearchShowButton { get; set; }
    }
}
