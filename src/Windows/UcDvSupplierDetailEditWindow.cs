/*
 * Supplier detail and edit window. OnInit assigns an EmSuppliers to Em first, then runs the base
 * initialization with it in place.
 */
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;

namespace FenviTec.Publisher.WebUI.Windows
{
    public class UcDvSupplierDetailEditWindow : UcDvWindow<Suppliers, SuppliersSupplier>
    {
        public override void OnInit(object sender, System.EventArgs e)
        {
            Em = new EmSuppliers();
            base.OnInit(sender, e);
        }
    }
}
