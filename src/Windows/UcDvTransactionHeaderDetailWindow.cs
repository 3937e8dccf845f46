/*
 * Binds the generic transaction header detail window to concrete header and transaction entity
 * types, and supplies the entity managers the base class uses for the header and its grid.
 */
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;

namespace FenviTec.Publisher.WebUI.Windows
{
    public class UcDvTransactionHeaderDetailWindow :
        UcDvTransactionHeaderDetailWindowBase<TransactionHeaders, TransactionHeadersTransactionHeader,
                                                Transactions, TransactionsTransaction>
    {
        public UcDvTransactionHeaderDetailWindow()
        {
            Em = new EmTransactionHeaders();
            GvEm = new EmTransactions();
        }
    }
}
