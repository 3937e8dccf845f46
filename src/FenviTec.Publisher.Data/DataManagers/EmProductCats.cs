using FenviTec.Publisher.Data.DataEntities;

namespace FenviTec.Publisher.Data.DataManagers
{
    /// <summary>
    /// Manages the ProductCats entity set.
    /// </summary>
    public class EmProductCats : EmBase<ProductCats, ProductCatsProductCat>
    {
        /// <summary>
        /// Creates the manager of the ProductCats entity set.
        /// </summary>
        public EmProductCats()
        {
            OrdinalFieldName = "Ordinal";
        }
    }
}
