/*
 * Shapes one flat row per price history: the first seven properties repeat
 * PriceHistoriesPriceHistory's columns with the same names and types, Code and Name repeat
 * PricesPrice's, and the rest carry product columns.
 */
using System;
using System.Xml.Serialization;
using FenviTec.Publisher.Data.Interfaces;

namespace FenviTec.Publisher.Data.DataEntities
{
    /// <summary>
    /// The price histories joined with their price codes and products (computed, not stored).
    /// </summary>
    public class PriceHistoriesPriceCode : IDataEntities<PriceHistoriesPriceHistoryPriceCode>
    {
        /// <summary>
        /// When serialized, each row becomes a sibling PriceHistoryPriceCode element directly under
        /// the root.
        /// </summary>
        [XmlElement("PriceHistoryPriceCode")]
        public PriceHistoriesPriceHistoryPriceCode[] Items { get; set; }
    }

    /// <summary>
    /// A row of the PriceHistoriesPriceCode entity set.
    /// </summary>
    public class PriceHistoriesPriceHistoryPriceCode : IDataEntity
    {
        public int ID { get; set; }
        public int ProductID { get; set; }
        public int PriceID { get; set; }
        public decimal Price { get; set; }
        public string MerchantCode { get; set; }
        public int Ordinal { get; set; }
        public DateTime StartDateTime { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// The Product prefix keeps these names apart from Code and Name above, since one class
        /// cannot hold two properties of the same name.
        /// </summary>
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public string ModelNo { get; set; }
        public int LocationID { get; set; }
        public int ProductCatID { get; set; }
        public int ProductSubCatID { get; set; }
        public int SupplierID { get; set; }
        public int ManufacturerID { get; set; }
    }
}
