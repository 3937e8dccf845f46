/*
 * Streams a spoken captcha as a WAV response. When the session holds captcha text, it builds a
 * Captcha from that text and copies its sound stream to the response output in reads of 1000
 * bytes.
 */
using System;
using System.IO;
using System.Web;
using FenviTec.Common.UI.Security;
using FenviTec.Common.Web.UI;
using FenviTec.Publisher.Common.Keys;


namespace FenviTec.Publisher.WebUI.Windows
{
    public class CaptchaSoundWindow : CaptchaWindow
    {
        /// <summary>
        ///     Handle a page_load event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>

        protected override void PageLoad(Object sender, EventArgs e)
        {
            // Without a session or a stored captcha, the method writes nothing.
            HttpContext context = HttpContext.Current;

            // Does content exist in Session?
            if (context.Session != null &&
                context.Session[SessionKeys.Captcha] != null)
            {
                // Stream content directly to output.
                var captcha = new Captcha((string) context.Session[SessionKeys.Captcha]);
                // Clears buffered output so the response carries only the audio bytes.
                Response.Clear();
                Response.ContentType = "audio/wav";
                Stream file = captcha.SoundStream;
                captcha.Dispose();

                // Rewinds the stream so copying starts at its first byte.
                file.Seek(0, SeekOrigin.Begin);
                long length;
                var buffer = new byte[file.Length];
                // The loop ends after the first read that returns fewer than 1000 bytes, which it
                // takes as the end of the stream.
                do
                {
                    length = file.Read(buffer, 0, 1000);
                    if (length > 0)
                    {
                        context.Response.OutputStream.Write(buffer, 0, (int) length);
                    }
                } while (length == 1000);
            }
        }
    }
}
