using FenviTec.Publisher.Data.DataEntities;

namespace FenviTec.Publisher.Data.DataManagers
{
    /// <summary>
    /// Manages the PriceHistories entity set.
    /// </summary>
    public class EmPriceHistories : EmBase<PriceHistories, PriceHistoriesPriceHistory>
    {
        /// <summary>
        /// Creates the manager of the PriceHistories entity set.
        /// </summary>
        public EmPriceHistories()
        {
            TextFieldNames = "MerchantCode,Price";
            OrdinalFieldName = "Ordinal";
        }
    }
}
