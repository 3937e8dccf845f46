using System.Xml.Serialization;
using FenviTec.Publisher.Data.Interfaces;

namespace FenviTec.Publisher.Data
{
    /// <summary>
    /// The Locations entity set, as kept in App_Data/Locations.xml.
    /// </summary>
    public class Locations : IDataEntities<LocationsLocation>
    {
        [XmlElement("Location")]
        public LocationsLocation[] Items { get; set; }
    }

    /// <summary>
    /// A row of the Locations entity set.
    /// </summary>
    public class LocationsLocation : IDataEntity
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
