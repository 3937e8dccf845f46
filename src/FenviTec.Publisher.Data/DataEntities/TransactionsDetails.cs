using System;
using System.Xml.Serialization;
using FenviTec.Publisher.Data.Interfaces;

namespace FenviTec.Publisher.Data.DataEntities
{
    /// <summary>
    /// The TransactionsDetails entity set, as kept in App_Data/Transactions.xml.
    /// </summary>
    [XmlRoot("Transactions")]
    public class TransactionsDetails : IDataEntities<TransactionsDetailsTransactionDetail>
    {
        [XmlElement("Transaction")]
        public TransactionsDetailsTransactionDetail[] Items { get; set; }
    }

    /// <summary>
    /// A row of the TransactionsDetails entity set.
    /// </summary>
    public class TransactionsDetailsTransactionDetail : IDataEntity
    {
        public int ID { get; set; }
        public string InvoiceNo { get; set; }
        public int ProductID { get; set; }
        public int PriceID { get; set; }
        public string Description { get; set; }
        public decimal Units { get; set; }
        public decimal Amount { get; set; }
        public DateTime TransactionDateTime { get; set; }
    }
}
