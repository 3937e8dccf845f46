namespace FenviTec.Publisher.Data.Interfaces
{
    /// <summary>
    /// An entity set holding its rows.
    /// </summary>
    /// <typeparam name="TChild">The row type.</typeparam>
    public interface IDataEntities<TChild> where TChild : IDataEntity
    {
        /// <summary>Gets or sets the rows.</summary>
        TChild[] Items { get; set; }
    }
}
