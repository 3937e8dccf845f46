using System;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;

namespace FenviTec.Publisher.WebUI.Windows
{
    /// <summary>
    /// Represents a general functionnality for a "Detail" html window.
    /// </summary>
    public class UcDvProductCatDetailWindow : UcDvWindow<ProductCats, ProductCatsProductCat>
    {
        #region Event handlers

        /// <summary>
        /// Supplies an EmProductCats instance as Em, assigned before the base call so Em is already
        /// set while base.OnInit runs.
        /// </summary>
        public override void OnInit(object sender, System.EventArgs e)
        {
            // initialise the Em
            Em = new EmProductCats();

            // call the base OnInit procedure
            base.OnInit(sender, e);
        }

        #endregion
    }
}
