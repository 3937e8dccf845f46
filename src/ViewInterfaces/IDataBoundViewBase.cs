/*
 * Declares what a data-bound form view must expose: its form members plus sort, filter and
 * control-state strings and the ObjectDataSource it binds to.
 */
using System.Web.UI.WebControls;

namespace FenviTec.Publisher.WebUI.ViewsInterfaces
{
    // =========================================================================

    public interface IDataBoundViewBase : IFormViewBase
    {
        string SortExpression { get; set; }
        string SortDirection { get; set; }
        string FilterExpressions { get; set; }
        string ControlState { get; set; }
        ObjectDataSource DcDataSource { get; set; }
    }
}
