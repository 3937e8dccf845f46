/*
 * Editable grid of suppliers; it installs the supplier manager as Em before the base
 * initialisation uses it.
 */
using System;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;

namespace FenviTec.Publisher.WebUI.Windows
{
    public class UcGvSuppliersEditWindow : UcGvWindow<Suppliers, SuppliersSupplier>
    {
        public override void OnInit(object sender, EventArgs e)
        {
            Em = new EmSuppliers();
            base.OnInit(sender, e);
        }
    }
}
