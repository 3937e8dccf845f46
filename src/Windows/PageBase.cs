/*
 * Base page that copies DomainName from its master page during PreInit, so the value is there for
 * later page events.
 */
using System;
using System.Web.UI;

namespace FenviTec.Publisher.WebUI.Windows
{
    public class PageBase : Page
    {
        public string DomainName { get; set; }

        public PageBase()
        {
            PreInit += PageBase_PreInit;
        }

        protected void PageBase_PreInit(object sender, EventArgs e)
        {
            if (Master == null) return;
            DomainName = ((MasterBase)Master).DomainName;
        }
    }
}
