using FenviTec.Publisher.Data.DataEntities;

namespace FenviTec.Publisher.Data.DataManagers
{
    /// <summary>
    /// Manages the Suppliers entity set.
    /// </summary>
    public class EmSuppliers : EmBase<Suppliers, SuppliersSupplier>
    {
        /// <summary>
        /// Creates the manager of the Suppliers entity set.
        /// </summary>
        public EmSuppliers()
        {
            TextFieldNames = "SupplierName";
            OrdinalFieldName = "SupplierName";
        }
    }
}
