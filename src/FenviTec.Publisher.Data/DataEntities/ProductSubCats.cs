using System.Xml.Serialization;
using FenviTec.Publisher.Data.Interfaces;

namespace FenviTec.Publisher.Data.DataEntities
{
    /// <summary>
    /// The ProductSubCats entity set, as kept in App_Data/ProductSubCats.xml.
    /// </summary>
    public class ProductSubCats : IDataEntities<ProductSubCatsProductSubCat>
    {
        [XmlElement("ProductSubCat")]
        public ProductSubCatsProductSubCat[] Items { get; set; }
    }

    /// <summary>
    /// A row of the ProductSubCats entity set.
    /// </summary>
    public class ProductSubCatsProductSubCat : IDataEntity
    {
        public int ID { get; set; }
        public int ProductCatID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int Ordinal { get; set; }
    }
}
