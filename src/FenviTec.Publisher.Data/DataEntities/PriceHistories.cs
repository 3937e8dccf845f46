using System;
using System.Xml.Serialization;
using FenviTec.Publisher.Data.Interfaces;

namespace FenviTec.Publisher.Data.DataEntities
{
    /// <summary>
    /// The PriceHistories entity set, as kept in App_Data/PriceHistories.xml.
    /// </summary>
    public class PriceHistories : IDataEntities<PriceHistoriesPriceHistory>
    {
        [XmlElement("PriceHistory")]
        public PriceHistoriesPriceHistory[] Items { get; set; }
    }

    /// <summary>
    /// A row of the PriceHistories entity set.
    /// </summary>
    public class PriceHistoriesPriceHistory : IDataEntity
    {
        public int ID { get; set; }
        public int ProductID { get; set; }
        public int PriceID { get; set; }
        public decimal Price { get; set; }
        public string MerchantCode { get; set; }
        public int Ordinal { get; set; }
        public DateTime StartDateTime { get; set; }
    }
}
