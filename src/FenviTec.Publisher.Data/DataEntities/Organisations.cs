using System.Xml.Serialization;
using FenviTec.Publisher.Data.Interfaces;

namespace FenviTec.Publisher.Data.DataEntities
{
    /// <summary>
    /// The Organisations entity set, as kept in App_Data/Organisations.xml.
    /// </summary>
    public class Organisations : IDataEntities<OrganisationsOrganisation>
    {
        [XmlElement("Organisation")]
        public OrganisationsOrganisation[] Items { get; set; }
    }

    /// <summary>
    /// A row of the Organisations entity set.
    /// </summary>
    public class OrganisationsOrganisation : IDataEntity
    {
        public int ID { get; set; }
        public string OrganisationName { get; set; }
        public string TelNo { get; set; }
    }
}
