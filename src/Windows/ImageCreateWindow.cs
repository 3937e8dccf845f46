namespace FenviTec.Publisher.WebUI.Windows
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Web;
    using System.Web.UI;
    using System.Drawing.Text;

    /// <summary>
    /// Handler to serve dynamically generated images
    /// </summary>
    /// <example>
    /// &lt;img src="ImageCreateWindow.aspx?text=Your text here.&font=Verdana&antialias=true" /&gt;
    /// </example> 
    public class ImageCreateWindow : Page
    {
        #region Private Fields

        private const string ErrorMsgText = "No text defined. Add Querystring key/value pair e.g. text=Some%20text.";
        private const string DefaultFont = "Arial";
        private const float DefaultFontSize = 10f;
        private const string DefaultFontColor = "#000000";
        private const string DefaultBGColor = "#FFFFFF";
        /// <summary>
        /// Caps each side of the image at 4000 pixels, whether the size was given or estimated.
        /// </summary>
        private const int MaxImageSize = 4000;

        #endregion Private Fields

        #region Protected Methods

        /// <summary>
        /// Renders the Page  
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            var text = getQueryStringValue("text");
            var font = getQueryStringValue("font");
            var size = getQueryStringValueFloat("font-size");
            var weight = getQueryStringValue("font-weight");
            var fontStyle = getQueryStringValue("font-style");
            var dec = getQueryStringValue("font-decoration");
            var color = getQueryStringValue("font-color");
            var bgColor = getQueryStringValue("bg-color");
            var w = getQueryStringValueInt("width");
            var h = getQueryStringValueInt("height");
            var contentType = getQueryStringValue("type");
            var antialias = getQueryStringValueBool("antialias");

            if (string.IsNullOrEmpty(text)) text = ErrorMsgText;
            if (string.IsNullOrEmpty(font)) font = DefaultFont;
            // A font size that is missing, unreadable or not positive falls back to 10.
            if (size <= 0) size = DefaultFontSize;
            if (string.IsNullOrEmpty(color)) color = DefaultFontColor;
            if (string.IsNullOrEmpty(bgColor)) bgColor = DefaultBGColor;

            // ForeColor and BackColor must be in Html format
            if (!color.StartsWith("#") && color.Length == 6)
                color = "#" + color;

            if (!bgColor.StartsWith("#") && bgColor.Length == 6)
                bgColor = "#" + bgColor;

            var fStyle = getFontStyle(weight, fontStyle, dec);
            var fcolor = ColorTranslator.FromHtml(color);
            var bgcolor = ColorTranslator.FromHtml(bgColor);


            createImage(text, font, size, fStyle, fcolor, bgcolor, w, h, contentType, antialias);
        }

        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Generate and output the image
        /// </summary>
        /// <remarks>
        /// This overload will use the entire configuration options
        /// </remarks>
        private void createImage(string text, string fontTypeface, float fontSize, FontStyle fontStyle, Color fontColor, Color bgColor, int width, int height, string contentType, bool antialias)
        {
            // set the image content-type
            if (string.IsNullOrEmpty(contentType))
            {
                // Only "gif" and "jpeg" are rendered; the type match is case sensitive.
                contentType = "gif";
            }

            // Create a new font and determine its size. Note that
            // if bold font is too large it will end up being twice
            // as wide as if it were a normal font because of the way
            // that GDI+ determines bold fonts.
            var font = new Font(fontTypeface, fontSize, fontStyle);

            if (width <= 0)
            {
                // Estimates the width from the point size: 10 pt text of 12 characters gives
                // floor(10 * 12 * 1.25) = 150 pixels, then clamped to 1..4000.
                width = Convert.ToInt32(Math.Floor(font.SizeInPoints * text.Length * 1.25));
            }

            if (width < 1)
            {
                width = 1;
            }

            if (width > MaxImageSize)
            {
                width = MaxImageSize;
            }

            if (height <= 0)
            {
                // Adds a quarter of the line height; a 16 pixel line gives 20 pixels, then clamped
                // to 1..4000.
                height = Convert.ToInt32(Math.Floor(font.GetHeight() * 1.25));
            }

            if (height < 1)
            {
                height = 1;
            }

            if (height > MaxImageSize)
            {
                height = MaxImageSize;
            }

            // Create a new 24bit bitmap image
            var image = new Bitmap(width, height, PixelFormat.Format24bppRgb);

            // Create a new graphics object for drawing
            var g = Graphics.FromImage(image);
            g.InterpolationMode = InterpolationMode.HighQualityBilinear;
            if (antialias)
            {
                g.TextRenderingHint = TextRenderingHint.AntiAlias;
            }

            // Background color
            Brush brush = new SolidBrush(bgColor);

            // Clears the image and sets the background color
            g.FillRectangle(brush, 0, 0, width, height);

            // Set-up a brush using the font's color
            brush.Dispose();
            brush = new SolidBrush(fontColor);

            // Draw the text onto the image
            g.DrawString(text, // string of text
                         font, // font
                         brush, // Brush
                         0, // X
                         0); // Y

            // output the image
            var httpContext = HttpContext.Current;

            switch (contentType)
            {
                case "gif":
                    Response.ContentType = "image/gif";
                    image.Save(httpContext.Response.OutputStream, ImageFormat.Gif);
                    break;
                case "jpeg":
                    Response.ContentType = "image/jpeg";
                    image.Save(httpContext.Response.OutputStream, ImageFormat.Jpeg);
                    break;
                default:
                    // The type is echoed back to the page, so it is HTML-encoded.
                    Response.Write("Type " + HttpUtility.HtmlEncode(contentType) + " not supported.");
                    break;
            }

            brush.Dispose();
            g.Dispose();
            image.Dispose();
            font.Dispose();
        }

        /// <summary>
        /// Returns the FontStyle.Bold | FontStyle.Italic | FontStyle.Regular
        /// Format: font-weight:bold; font-style:italic; font-decoration: underline | line-through
        /// </summary>
        private FontStyle getFontStyle(string fontWeight, string fontStyle, string fontDecoration)
        {
            var fStyle = FontStyle.Regular;

            // Bold replaces Regular, which is zero, and the other styles are OR'd on. Matching is
            // a case-sensitive substring, so "bolder" counts as bold.
            if (fontWeight != null && fontWeight.IndexOf("bold") > -1)
            {
                fStyle = FontStyle.Bold;
            }

            if (fontStyle != null && fontStyle.IndexOf("italic") > -1)
            {
                fStyle |= FontStyle.Italic;
            }

            if (fontDecoration != null)
            {
                if (fontDecoration.IndexOf("underline") > -1)
                {
                    fStyle |= FontStyle.Underline;
                }

                if (fontDecoration.IndexOf("line-through") > -1)
                {
                    fStyle |= FontStyle.Strikeout;
                }
            }

            return fStyle;
        }

        /// <summary>
        /// Returns the querystring value, already decoded by the request, or String.Empty if non entered.
        /// </summary>
        private string getQueryStringValue(string key)
        {
            var context = HttpContext.Current;
            var returnValue = string.Empty;

            // An empty value is treated like a missing key.
            if (!string.IsNullOrEmpty(context.Request.QueryString[key]))
            {
                returnValue = context.Request.QueryString[key];
            }

            return returnValue;
        }

        /// <summary>
        /// Returns the Boolean value of key. true = true, anything else false
        /// </summary>
        private bool getQueryStringValueBool(string key)
        {
            var returnValue = getQueryStringValue(key);

            // Only lowercase "true" enables the option; "True" or "1" do not.
            if (returnValue == "true")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the Int32 value of key, or 0 if unsuccessful
        /// </summary>
        private int getQueryStringValueInt(string key)
        {
            var returnValue = 0;
            var strValue = getQueryStringValue(key);

            if (!string.IsNullOrEmpty(strValue))
            {
                // TryParse leaves 0 when the text is not a number.
                int.TryParse(strValue, out returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// Returns the float value of key, or 0 if unsuccessful
        /// </summary>
        private float getQueryStringValueFloat(string key)
        {
            float returnValue = 0;

            var strValue = getQueryStringValue(key);

            if (!string.IsNullOrEmpty(strValue))
            {
                // Parsing uses the server's current culture, so the accepted decimal separator
                // depends on it. Unreadable text leaves 0.
                float.TryParse(strValue, out returnValue);
            }

            return returnValue;
        }

        #endregion Private Methods
    }
}
