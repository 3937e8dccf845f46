using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace FenviTec.Common.Web.UI.WebControls
{
    /// <summary>
    /// An image inside a span, wrapped in a link when <see cref="NavigateUrl"/> is set:
    /// &lt;span&gt;&lt;a href="..."&gt;&lt;img src="..." alt="..." /&gt;&lt;/a&gt;&lt;/span&gt;.
    /// </summary>
    [ToolboxData("<{0}:ImageSpan runat=server />")]
    public class ImageSpan : WebControl
    {
        private const string ImageUrlKey = "ImageUrl";
        private const string NavigateUrlKey = "NavigateUrl";
        private const string AlternateTextKey = "AlternateText";

        /// <summary>
        /// Returns an instance of the <see cref="ImageSpan"/> class
        /// </summary>
        public ImageSpan()
            : base(HtmlTextWriterTag.Span)
        {
        }

        /// <summary>
        /// Gets or sets the address of the image (may start with ~/).
        /// </summary>
        public string ImageUrl
        {
            get { return (string)ViewState[ImageUrlKey] ?? string.Empty; }
            set { ViewState[ImageUrlKey] = value; }
        }

        /// <summary>
        /// Gets or sets the address the image links to; no link is rendered when it is empty.
        /// </summary>
        public string NavigateUrl
        {
            get { return (string)ViewState[NavigateUrlKey] ?? string.Empty; }
            set { ViewState[NavigateUrlKey] = value; }
        }

        /// <summary>
        /// Gets or sets the text shown in place of the image (its alt attribute).
        /// </summary>
        public string AlternateText
        {
            get { return (string)ViewState[AlternateTextKey] ?? string.Empty; }
            set { ViewState[AlternateTextKey] = value; }
        }

        /// <summary>
        /// Renders the link (when <see cref="NavigateUrl"/> is set) and the image inside the span.
        /// </summary>
        /// <param name="writer">The writer of the response.</param>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            var hasLink = !string.IsNullOrEmpty(NavigateUrl);
            if (hasLink)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Href, ResolveClientUrl(NavigateUrl));
                writer.RenderBeginTag(HtmlTextWriterTag.A);
            }

            writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveClientUrl(ImageUrl));
            if (!Width.IsEmpty)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Width, ToHtmlLength(Width));
            }
            if (!Height.IsEmpty)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Height, ToHtmlLength(Height));
            }
            writer.AddAttribute(HtmlTextWriterAttribute.Alt, AlternateText);
            writer.RenderBeginTag(HtmlTextWriterTag.Img);
            writer.RenderEndTag();

            if (hasLink)
            {
                writer.RenderEndTag();
            }
        }

        private static string ToHtmlLength(Unit unit)
        {
            // The width and height attributes take a number of pixels (or a percentage), without "px".
            return unit.Type == UnitType.Pixel
                       ? ((int)unit.Value).ToString(CultureInfo.InvariantCulture)
                       : unit.ToString(CultureInfo.InvariantCulture);
        }
    }
}
