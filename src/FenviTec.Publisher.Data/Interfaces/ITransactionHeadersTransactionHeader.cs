namespace FenviTec.Publisher.Data.Interfaces
{
    /// <summary>
    /// A transaction header: the invoice and the organisations and people it is for.
    /// </summary>
    public interface ITransactionHeadersTransactionHeader : IDataEntity
    {
        /// <summary>Gets or sets the invoice number that the transactions carry.</summary>
        string InvoiceNo { get; set; }

        /// <summary>Gets or sets the ID of the invoiced organisation.</summary>
        int OrgID { get; set; }

        /// <summary>Gets or sets the ID of the invoiced person.</summary>
        int PersonID { get; set; }

        /// <summary>Gets or sets the ID of the delivery organisation.</summary>
        int DelOrgID { get; set; }

        /// <summary>Gets or sets the ID of the delivery person.</summary>
        int DelPersonID { get; set; }
    }
}
