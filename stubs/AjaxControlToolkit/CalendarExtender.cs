// A stand-in for the AjaxControlToolkit CalendarExtender: the AjaxControlToolkit package is not
// served here. It carries TargetControlID and Format, so that the site's pages that declare a
// CalendarExtender, and UcFormWindow.SetCalendarExtenderFieldsReadOnly, which finds the extenders
// and makes their text boxes read-only, run. In place of the toolkit's calendar it renders the
// browser's own date picker (an HTML date input) beside the text box, and writes the chosen date
// into the text box in the extender's Format.

using System.Globalization;
using System.Web;
using System.Web.UI;

namespace AjaxControlToolkit
{
    /// <summary>
    /// Stand-in for the AjaxControlToolkit calendar extender of a text box: a date picker that fills the text box.
    /// </summary>
    public class CalendarExtender : Control
    {
        /// <summary>
        /// Gets or sets the ID of the text box the calendar belongs to.
        /// </summary>
        public string TargetControlID { get; set; }

        /// <summary>
        /// Gets or sets the date format of the calendar, e.g. dd/MM/yyyy; the culture's short date pattern when not set.
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// Renders a date input whose chosen date (yyyy-mm-dd) is written into the target text box in the Format.
        /// </summary>
        /// <param name="writer">The writer of the response.</param>
        protected override void Render(HtmlTextWriter writer)
        {
            Control target = NamingContainer.FindControl(TargetControlID);
            if (target == null)
            {
                return;
            }

            string format = HttpUtility.JavaScriptStringEncode(Format ?? CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "date");
            writer.AddAttribute("onchange",
                "var p = this.value.split('-'), v = { yyyy: p[0], MM: p[1], M: +p[1], dd: p[2], d: +p[2] };" +
                " document.getElementById('" + target.ClientID + "').value = this.value ? '" + format +
                "'.replace(/yyyy|MM?|dd?/g, function (t) { return v[t]; }) : '';");
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }
    }
}
