using FenviTec.Publisher.Data.DataEntities;

namespace FenviTec.Publisher.Data.DataManagers
{
    /// <summary>
    /// Manages the TransactionsDetails entity set.
    /// </summary>
    public class EmTransactionsDetail : EmBase<TransactionsDetails, TransactionsDetailsTransactionDetail>
    {
        /// <summary>
        /// Creates the manager of the TransactionsDetails entity set.
        /// </summary>
        public EmTransactionsDetail()
        {
            EntitySetName = "Transactions";
            KeyFieldName = "InvoiceNo";
            TextFieldNames = "Description";
        }
    }
}
