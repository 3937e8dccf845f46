/*
 * Renders the captcha image for the current session. When the session holds captcha text, OnInit
 * builds a Captcha from that text, the control size and a per-session sound file path, then
 * rewrites ImageUrl with the colour, size and font-size settings as query values. GetTempFilename
 * supplies the sound path, and NavigateUrl is pointed at the sound file when one is reported. With
 * no session or no captcha text, ImageUrl and NavigateUrl are left as set.
 */
using System;
using System.Configuration;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using FenviTec.Common.UI.Security;
using FenviTec.Common.Web;
using FenviTec.Common.Web.UI.WebControls;
using FenviTec.Common.System.String;
using FenviTec.Publisher.Common.Keys;

namespace FenviTec.Publisher.WebUI.WebControls
{
    [ToolboxData("<{0}:CaptchaControl runat=server />")]
    public class CaptchaControl : ImageSpan
    {
        /// <summary>
        /// Query-string keys under which OnInit passes the foreground and background colour
        /// channels and the size settings to the image URL.
        /// </summary>
        public const string AlphaKey = "a";
        public const string RedKey = "r";
        public const string GreenKey = "g";
        public const string BlueKey = "b";
        public const string AlphaBkKey = "aBk";
        public const string RedBkKey = "rBk";
        public const string GreenBkKey = "gBk";
        public const string BlueBkKey = "bBk";
        public const string WidthKey = "width";
        public const string HeightToken = "height";
        public const string RelativeFontSizeToken = "relativefontsize";
        /// <summary>
        /// Colour channel values are copied into the URL as given, without parsing or encoding.
        /// </summary>
        public string Alpha { get; set; }
        public string Red { get; set; }
        public string Green { get; set; }
        public string Blue { get; set; }
        public string AlphaBk { get; set; }
        public string RedBk { get; set; }
        public string GreenBk { get; set; }
        public string BlueBk { get; set; }
        public double RelativeFontSize { get; set; }

        protected override void OnInit(EventArgs e)
        {
            var context = HttpContext.Current;
            if (context.Session != null &&
                context.Session[SessionKeys.Captcha] != null)
            {
                // The casts truncate Width and Height to whole pixels, so a width of 120.7 is
                // passed as 120.
                var captcha = new Captcha((string)context.Session[SessionKeys.Captcha],
                                          (int)Width.Value, (int)Height.Value, RelativeFontSize,
                                          GetTempFilename(),
                                          ConfigurationManager.AppSettings["CaptchaSound"].ToBoolean());
                // With Alpha "255" and Red "0", the URL becomes the original ImageUrl followed by
                // ?a=255&r=0 and then the remaining pairs in this order.
                var strBuilder = new StringBuilder(ImageUrl);
                strBuilder.AppendFormat("?{0}={1}", AlphaKey, Alpha);
                strBuilder.AppendFormat("&{0}={1}", RedKey, Red);
                strBuilder.AppendFormat("&{0}={1}", GreenKey, Green);
                strBuilder.AppendFormat("&{0}={1}", BlueKey, Blue);
                strBuilder.AppendFormat("&{0}={1}", AlphaBkKey, AlphaBk);
                strBuilder.AppendFormat("&{0}={1}", RedBkKey, RedBk);
                strBuilder.AppendFormat("&{0}={1}", GreenBkKey, GreenBk);
                strBuilder.AppendFormat("&{0}={1}", BlueBkKey, BlueBk);
                strBuilder.AppendFormat("&{0}={1}", WidthKey, Width.Value);
                strBuilder.AppendFormat("&{0}={1}", HeightToken, Height.Value);
                strBuilder.AppendFormat("&{0}={1}", RelativeFontSizeToken, RelativeFontSize);
                ImageUrl = strBuilder.ToString();
                if (!string.IsNullOrEmpty(captcha.SoundFilename))
                {
                    // Removes the App_Path setting text from the sound file path, so the link no
                    // longer carries that prefix.
                    NavigateUrl = captcha.SoundFilename.
                        Replace(ConfigurationManager.AppSettings["App_Path"],
                                string.Empty);
                }
            }
            base.OnInit(e);
        }

        private static string GetTempFilename()
        {
            var dir = Path.Combine(ConfigurationManager.AppSettings["Asset_Dir"] ?? string.Empty,
                                   ConfigurationManager.AppSettings["Sound_Dir"] ?? string.Empty);
            // If both settings are missing or empty, the combined path is empty and the result is
            // null; null is also returned when the mapped directory does not exist.
            if (!string.IsNullOrEmpty(dir))
            {
                dir = HttpServerUtilityHelper.MapPath(ConfigurationManager.AppSettings["App_Path"],
                                                      dir);
                if (!string.IsNullOrEmpty(dir) &&
                    Directory.Exists(dir))
                {
                    // Names the file after the session ID with a wav extension, so each session
                    // reuses one file name across requests.
                    return Path.ChangeExtension(Path.Combine(dir, HttpContext.Current.Session.SessionID),
                                                "wav");
                }
            }
            return null;
        }
    }
}
