using System.Xml.Serialization;
using FenviTec.Publisher.Data.Interfaces;

namespace FenviTec.Publisher.Data.DataEntities
{
    /// <summary>
    /// The VendPoints entity set, as kept in App_Data/VendPoints.xml.
    /// </summary>
    public class VendPoints : IDataEntities<VendPointsVendPoint>
    {
        [XmlElement("VendPoint")]
        public VendPointsVendPoint[] Items { get; set; }
    }

    /// <summary>
    /// A row of the VendPoints entity set.
    /// </summary>
    public class VendPointsVendPoint : IDataEntity
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int LocationID { get; set; }
        public string Address { get; set; }
        public bool Active { get; set; }
    }
}
