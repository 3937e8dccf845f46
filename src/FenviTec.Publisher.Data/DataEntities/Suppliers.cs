using System.Xml.Serialization;
using FenviTec.Publisher.Data.Interfaces;

namespace FenviTec.Publisher.Data.DataEntities
{
    /// <summary>
    /// The Suppliers entity set, as kept in App_Data/Suppliers.xml.
    /// </summary>
    public class Suppliers : IDataEntities<SuppliersSupplier>
    {
        [XmlElement("Supplier")]
        public SuppliersSupplier[] Items { get; set; }
    }

    /// <summary>
    /// A row of the Suppliers entity set.
    /// </summary>
    public class SuppliersSupplier : IDataEntity
    {
        public int ID { get; set; }
        public string SupplierName { get; set; }
        public string ContactName { get; set; }
        public string Email { get; set; }
        public string TelNo { get; set; }
    }
}
