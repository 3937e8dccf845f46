/*
 * Grid window over transactions; all of its behaviour comes from UcGvWindow.
 */
using FenviTec.Publisher.Data.DataEntities;

namespace FenviTec.Publisher.WebUI.Windows
{
    public class UcGvTransactionsWindow : UcGvWindow<Transactions, TransactionsTransaction>
    {
    }
}
