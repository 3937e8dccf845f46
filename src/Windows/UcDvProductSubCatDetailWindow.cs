/*
 * Detail window over product subcategories. OnInit sets Em to an EmProductSubCats before the base
 * OnInit runs, so the base initialization sees it.
 */
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;

namespace FenviTec.Publisher.WebUI.Windows
{
    public class UcDvProductSubCatDetailWindow : UcDvWindow<ProductSubCats, ProductSubCatsProductSubCat>
    {
        public override void OnInit(object sender, System.EventArgs e)
        {
            Em = new EmProductSubCats();
            base.OnInit(sender, e);
        }
    }
}
