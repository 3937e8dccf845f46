namespace FenviTec.Publisher.WebUI.Windows
{
    using System;
    using FenviTec.Publisher.Data.DataEntities;
    using FenviTec.Publisher.Data.DataManagers;

    /// <summary>
    /// Represents a general functionnality for a "Edit on GridView" html window.
    /// </summary>
    public class UcRepProductsWindow : UcRepWindow<Products, ProductsProduct>
    {
        /// <summary>
        /// Supplies an EmProducts instance as Em, assigned before base.OnInit so it is set while
        /// the base runs.
        /// </summary>
        public override void OnInit(object sender, EventArgs e)
        {
            // initialise the Em
            Em = new EmProducts();

            // call the base method
            base.OnInit(sender, e);
        }
    }
}
