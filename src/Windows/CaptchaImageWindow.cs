/*
 * Streams the current session's captcha text as a JPEG image. Foreground and background colours
 * (alpha, red, green, blue), image size and relative font size come from query-string values. The
 * text itself comes from session state, so the page that shows the captcha must store it there
 * first.
 */
using System;
using System.Drawing.Imaging;
using System.Web;
using FenviTec.Common.System.String;
using FenviTec.Common.UI.Security;
using FenviTec.Common.Web.UI;
using FenviTec.Publisher.Common.Keys;

namespace FenviTec.Publisher.WebUI.Windows
{
    public class CaptchaImageWindow : CaptchaWindow
    {
        protected override void PageLoad(object sender, EventArgs e)
        {
            var ctx = HttpContext.Current;

            // Without a session or a stored captcha value, the method returns and writes no image.
            if (ctx.Session == null || ctx.Session[SessionKeys.Captcha] == null) return;

            var foreA = WebUtils.GetValueFromQueryStringAsString("a").ToInt32();
            var foreR = WebUtils.GetValueFromQueryStringAsString("r").ToInt32();
            var foreG = WebUtils.GetValueFromQueryStringAsString("g").ToInt32();
            var foreB = WebUtils.GetValueFromQueryStringAsString("b").ToInt32();
            var backA = WebUtils.GetValueFromQueryStringAsString("aBk").ToInt32();
            var backR = WebUtils.GetValueFromQueryStringAsString("rBk").ToInt32();
            var backG = WebUtils.GetValueFromQueryStringAsString("gBk").ToInt32();
            var backB = WebUtils.GetValueFromQueryStringAsString("bBk").ToInt32();
            var width = WebUtils.GetValueFromQueryStringAsString("width").ToInt32();
            var height = WebUtils.GetValueFromQueryStringAsString("height").ToInt32();
            var relativeFontSize = WebUtils.GetValueFromQueryStringAsString("relativefontsize").ToDouble();

            var captcha = new Captcha((string)ctx.Session[SessionKeys.Captcha],
                foreA, foreR, foreG, foreB,
                backA, backR, backG, backB,
                width, height, relativeFontSize);

            // Clearing the buffered response first keeps any page markup out of the image bytes,
            // and the content type tells the browser to read them as JPEG.
            Response.Clear();
            Response.ContentType = "image/jpeg";
            captcha.Image.Save(ctx.Response.OutputStream, ImageFormat.Jpeg);
            captcha.Dispose();
        }
    }
}
