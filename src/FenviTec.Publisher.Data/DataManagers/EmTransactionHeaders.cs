using FenviTec.Publisher.Data.DataEntities;

namespace FenviTec.Publisher.Data.DataManagers
{
    /// <summary>
    /// Manages the TransactionHeaders entity set.
    /// </summary>
    public class EmTransactionHeaders : EmBase<TransactionHeaders, TransactionHeadersTransactionHeader>
    {
        /// <summary>
        /// Creates the manager of the TransactionHeaders entity set.
        /// </summary>
        public EmTransactionHeaders()
        {
            KeyFieldName = "InvoiceNo";
            OrdinalFieldName = "TransactionDateTime";
            OrdinalSortDirection = "Descending";
        }
    }
}
