/*
 * Maps the transaction header set to XML: a root TransactionHeaders element with repeated
 * TransactionHeader elements. Unlike the product set, its types implement ITransactionHeaders and
 * ITransactionHeadersTransactionHeader rather than the generic entity interfaces.
 */
using System;
using System.Xml.Serialization;
using FenviTec.Publisher.Data.Interfaces;

namespace FenviTec.Publisher.Data.DataEntities
{
    /// <summary>
    /// The TransactionHeaders entity set, as kept in App_Data/TransactionHeaders.xml.
    /// </summary>
    public class TransactionHeaders : ITransactionHeaders<TransactionHeadersTransactionHeader>
    {
        /// <summary>
        /// Each header is serialized as a TransactionHeader element directly under the root, with
        /// no wrapper element.
        /// </summary>
        [XmlElement("TransactionHeader")]
        public TransactionHeadersTransactionHeader[] Items { get; set; }
    }

    /// <summary>
    /// A row of the TransactionHeaders entity set.
    /// </summary>
    public class TransactionHeadersTransactionHeader : ITransactionHeadersTransactionHeader
    {
        public int ID { get; set; }
        /// <summary>
        /// EmTransactionHeaders uses this as its key field, and the transaction rows carry the same
        /// InvoiceNo field.
        /// </summary>
        public string InvoiceNo { get; set; }
        public int TranStatusID { get; set; }
        /// <summary>
        /// EmTransactionHeaders orders the headers on this field, newest first.
        /// </summary>
        public DateTime TransactionDateTime { get; set; }
        public DateTime StartDateTime { get; set; }
        public int OrgID { get; set; }
        public int PersonID { get; set; }
        public int DelOrgID { get; set; }
        public int DelPersonID { get; set; }
        public string Title { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public int LocationID { get; set; }
        public string Notes { get; set; }
    }
}
