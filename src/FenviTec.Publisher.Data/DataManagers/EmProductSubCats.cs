using FenviTec.Publisher.Data.DataEntities;

namespace FenviTec.Publisher.Data.DataManagers
{
    /// <summary>
    /// Manages the ProductSubCats entity set.
    /// </summary>
    public class EmProductSubCats : EmBase<ProductSubCats, ProductSubCatsProductSubCat>
    {
        /// <summary>
        /// Creates the manager of the ProductSubCats entity set.
        /// </summary>
        public EmProductSubCats()
        {
            OrdinalFieldName = "Ordinal";
        }
    }
}
