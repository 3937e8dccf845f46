using FenviTec.Publisher.Data.DataEntities;

namespace FenviTec.Publisher.Data.DataManagers
{
    /// <summary>
    /// Manages the Transactions entity set.
    /// </summary>
    public class EmTransactions : EmBase<Transactions, TransactionsTransaction>
    {
        /// <summary>
        /// Creates the manager of the Transactions entity set.
        /// </summary>
        public EmTransactions()
        {
            KeyFieldName = "InvoiceNo";
            TextFieldNames = "Description";
        }
    }
}
