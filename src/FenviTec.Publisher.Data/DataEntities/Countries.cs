using System.Xml.Serialization;
using FenviTec.Publisher.Data.Interfaces;

namespace FenviTec.Publisher.Data.DataEntities
{
    /// <summary>
    /// The Countries entity set, as kept in App_Data/Countries.xml.
    /// </summary>
    public class Countries : IDataEntities<CountriesCountry>
    {
        [XmlElement("Country")]
        public CountriesCountry[] Items { get; set; }
    }

    /// <summary>
    /// A row of the Countries entity set.
    /// </summary>
    public class CountriesCountry : IDataEntity
    {
        public int ID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
