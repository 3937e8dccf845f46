namespace FenviTec.Publisher.WebUI.Windows
{
    using System;
    using FenviTec.Publisher.Data.DataEntities;
    using FenviTec.Publisher.Data.DataManagers;

    /// <summary>
    /// Represents a general functionnality for a "Edit on Gridview" html window.
    /// </summary>
    public class UcGvProductSubCatsEditWindow : UcGvWindow<ProductSubCats, ProductSubCatsProductSubCat>
    {

        #region Event Handlers

        /// <summary>
        /// Supplies an EmProductSubCats instance as Em.
        /// </summary>
        public override void OnInit(object sender, EventArgs e)
        {
            Em = new EmProductSubCats();

            // Base initialisation runs only after Em has been set above.
            base.OnInit(sender, e);
        }

        #endregion
    }
}
