using System.Xml.Serialization;
using FenviTec.Publisher.Data.Interfaces;

namespace FenviTec.Publisher.Data.DataEntities
{
    /// <summary>
    /// The Prices entity set, as kept in App_Data/Prices.xml.
    /// </summary>
    public class Prices : IDataEntities<PricesPrice>
    {
        [XmlElement("Price")]
        public PricesPrice[] Items { get; set; }
    }

    /// <summary>
    /// A row of the Prices entity set.
    /// </summary>
    public class PricesPrice : IDataEntity
    {
        public int ID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public int Ordinal { get; set; }
    }
}
