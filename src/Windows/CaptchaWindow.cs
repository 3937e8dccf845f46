/*
 * A page whose constructor hooks Load to PageLoad, which is empty here.
 */
using System;
using System.Web;
using System.Web.UI;

namespace FenviTec.Publisher.WebUI.Windows
{
    public class CaptchaWindow : Page
    {
        public CaptchaWindow()
        {
            Load += PageLoad;
        }

        /// <summary>
        /// Virtual, so subclasses can override it to run on each page load.
        /// </summary>
        protected virtual void PageLoad(object sender, EventArgs e)
        {

        }
    }
}
