namespace FenviTec.Publisher.Data.Interfaces
{
    /// <summary>
    /// A row of an entity set, identified by its ID.
    /// </summary>
    public interface IDataEntity
    {
        /// <summary>Gets or sets the primary key.</summary>
        int ID { get; set; }
    }
}
