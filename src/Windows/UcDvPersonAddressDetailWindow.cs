using System;
using System.Web.UI.WebControls;
using FenviTec.Common.UI;
using FenviTec.Common.Web.UI;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;
using FenviTec.Publisher.WebUI.Controllers;
using FenviTec.Publisher.WebUI.ViewsInterfaces;
using FenviTec.Publisher.WebUI.Windows;
using FenviTec.Publisher.Data.Interfaces;


namespace FenviTec.Publisher.WebUI.Windows
{
    /// <summary>
    /// Person details view custom settings for address page.
    /// </summary>
    public class UcDvPersonAddressDetailWindow : UcDvWindow<People, PeoplePerson>
    {
        /// <summary>
        /// Loads the manager and sets up the dependencies.
        /// </summary>
        /// <param name="sender">This</param>
        /// <param name="e">Empty</param>
        public override void OnInit(object sender, EventArgs e)
        {
            // This uses the same people manager as the person detail window. Em must exist before
            // base.OnInit, which reads it for the new-record id and for prev/next browsing.
            Em = new EmPeople();
            base.OnInit(sender, e);
        }
    }
}
