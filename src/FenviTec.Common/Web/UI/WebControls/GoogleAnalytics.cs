using System.Web;
using System.Web.UI;

namespace FenviTec.Common.Web.UI.WebControls
{
    /// <summary>
    /// Renders the Google Analytics tracker (gtag.js) for <see cref="TrackerId"/>,
    /// or nothing when no tracker id is set.
    /// </summary>
    [ToolboxData("<{0}:GoogleAnalytics runat=server />")]
    public class GoogleAnalytics : Control
    {
        private const string TrackerIdKey = "TrackerId";

        /// <summary>
        /// Gets or sets the tracker (measurement) id, e.g. G-XXXXXXXXXX or UA-000000-1.
        /// </summary>
        public string TrackerId
        {
            get { return (string)ViewState[TrackerIdKey] ?? string.Empty; }
            set { ViewState[TrackerIdKey] = value; }
        }

        /// <summary>
        /// Writes the tracker scripts.
        /// </summary>
        /// <param name="writer">The writer of the response.</param>
        protected override void Render(HtmlTextWriter writer)
        {
            var trackerId = TrackerId.Trim();
            if (trackerId.Length == 0)
            {
                return;
            }

            writer.Write("<script async src=\"https://www.googletagmanager.com/gtag/js?id=");
            writer.Write(HttpUtility.HtmlAttributeEncode(HttpUtility.UrlEncode(trackerId)));
            writer.WriteLine("\"></script>");
            writer.WriteLine("<script>");
            writer.WriteLine("window.dataLayer = window.dataLayer || [];");
            writer.WriteLine("function gtag(){dataLayer.push(arguments);}");
            writer.WriteLine("gtag('js', new Date());");
            writer.Write("gtag('config', '");
            writer.Write(HttpUtility.JavaScriptStringEncode(trackerId));
            writer.WriteLine("');");
            writer.WriteLine("</script>");
        }
    }
}
