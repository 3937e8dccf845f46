using System;
using System.Xml.Serialization;
using FenviTec.Publisher.Data.Interfaces;

namespace FenviTec.Publisher.Data.DataEntities
{
    /// <summary>
    /// The Transactions entity set, as kept in App_Data/Transactions.xml.
    /// </summary>
    public class Transactions : IDataEntities<TransactionsTransaction>
    {
        [XmlElement("Transaction")]
        public TransactionsTransaction[] Items { get; set; }
    }

    /// <summary>
    /// A row of the Transactions entity set.
    /// </summary>
    public class TransactionsTransaction : IDataEntity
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
