using FenviTec.Publisher.Data.DataEntities;

namespace FenviTec.Publisher.Data.DataManagers
{
    /// <summary>
    /// Manages the Prices entity set.
    /// </summary>
    public class EmPrices : EmBase<Prices, PricesPrice>
    {
        /// <summary>
        /// Creates the manager of the Prices entity set.
        /// </summary>
        public EmPrices()
        {
            KeyFieldName = "Code";
            OrdinalFieldName = "Ordinal";
        }
    }
}
