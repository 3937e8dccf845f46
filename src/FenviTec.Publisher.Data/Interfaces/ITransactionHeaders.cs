namespace FenviTec.Publisher.Data.Interfaces
{
    /// <summary>
    /// An entity set of transaction headers.
    /// </summary>
    /// <typeparam name="TChild">The transaction header type.</typeparam>
    public interface ITransactionHeaders<TChild> : IDataEntities<TChild> where TChild : ITransactionHeadersTransactionHeader
    {
    }
}
