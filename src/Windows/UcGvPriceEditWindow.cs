/*
 * Specializes the generic grid-view window for price records by assigning the prices entity
 * manager in OnInit before the base initialization runs.
 */
using System;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;

namespace FenviTec.Publisher.WebUI.Windows
{
    //=========================================================================

    public class UcGvPriceEditWindow : UcGvWindow<Prices,PricesPrice>
    {

        //=========================================================================
        public override void OnInit(object sender, EventArgs e)
        {
            Em = new EmPrices();
            base.OnInit(sender, e);
        }

    }
}
