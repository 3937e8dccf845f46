// A stand-in for the AjaxControlToolkit CalendarExtender: the AjaxControlToolkit package is not
// served here. It only carries TargetControlID (and Format) so that the site's pages that declare
// a CalendarExtender, and UcFormWindow.SetCalendarExtenderFieldsReadOnly, which finds the
// extenders and makes their text boxes read-only, run. It shows no calendar.

using System.Web.UI;

namespace AjaxControlToolkit
{
    /// <summary>
    /// Stand-in for the AjaxControlToolkit calendar extender of a text box; renders nothing.
    /// </summary>
    public class CalendarExtender : Control
    {
        /// <summary>
        /// Gets or sets the ID of the text box the calendar belongs to.
        /// </summary>
        public string TargetControlID { get; set; }

        /// <summary>
        /// Gets or sets the date format of the calendar, e.g. dd/MM/yyyy.
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// Renders nothing: no calendar is shown.
        /// </summary>
        /// <param name="writer">The writer of the response.</param>
        protected override void Render(HtmlTextWriter writer)
        {
        }
    }
}
