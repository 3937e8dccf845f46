/*
 * Products grid edit window whose OnInit assigns the products entity manager before handing over
 * to the shared products edit base initialisation.
 */
using System;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;

namespace FenviTec.Publisher.WebUI.Windows
{
    public class UcGvProductsEditWindow : UcGvProductsEditWindowBase<Products, ProductsProduct>
    {

        public override void OnInit(Object sender, EventArgs e)
        {
            Em = new EmProducts();
            base.OnInit(sender, e);
        }
    }
}
