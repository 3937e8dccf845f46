/*
 * Extends the data-bound form contract with a DetailsView and buttons to move to the previous or
 * next record, start editing and cancel editing.
 */
using System.Web.UI.WebControls;

namespace FenviTec.Publisher.WebUI.ViewsInterfaces
{
    // =========================================================================

    public interface IDetailsViewBase : IDataBoundViewBase, IFormViewBase
    {
        DetailsView DvControl { get; set; }

        Button CancelEditButton { get; set; }
        Button PrevButton { get; set; }
        Button EditButton { get; set; }
        Button NextButton { get; set; }
    }
}
