using System.Xml.Serialization;
using FenviTec.Publisher.Data.Interfaces;

namespace FenviTec.Publisher.Data.DataEntities
{
    /// <summary>
    /// The ProductCats entity set, as kept in App_Data/ProductCats.xml.
    /// </summary>
    public class ProductCats : IDataEntities<ProductCatsProductCat>
    {
        [XmlElement("ProductCat")]
        public ProductCatsProductCat[] Items { get; set; }
    }

    /// <summary>
    /// A row of the ProductCats entity set.
    /// </summary>
    public class ProductCatsProductCat : IDataEntity
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int Ordinal { get; set; }
    }
}
