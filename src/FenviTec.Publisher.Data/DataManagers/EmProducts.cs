using FenviTec.Publisher.Data.DataEntities;

namespace FenviTec.Publisher.Data.DataManagers
{
    /// <summary>
    /// Manages the Products entity set.
    /// </summary>
    public class EmProducts : EmBase<Products, ProductsProduct>
    {
        /// <summary>
        /// Creates the manager of the Products entity set.
        /// </summary>
        public EmProducts()
        {
            TextFieldNames = "ProductCode,ProductName";
            OrdinalFieldName = "ProductName";
        }
    }
}
