using System.Xml.Serialization;
using FenviTec.Publisher.Data.Interfaces;

namespace FenviTec.Publisher.Data.DataEntities
{
    /// <summary>
    /// The Manufacturers entity set, as kept in App_Data/Manufacturers.xml.
    /// </summary>
    public class Manufacturers : IDataEntities<ManufacturersManufacturer>
    {
        [XmlElement("Manufacturer")]
        public ManufacturersManufacturer[] Items { get; set; }
    }

    /// <summary>
    /// A row of the Manufacturers entity set.
    /// </summary>
    public class ManufacturersManufacturer : IDataEntity
    {
        public int ID { get; set; }
        public string ManufacturerName { get; set; }
        public string Website { get; set; }
        public string TelNo { get; set; }
    }
}
