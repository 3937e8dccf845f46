/*
 * Defines the XmlSerializer shape of the product set: a root Products element holding repeated
 * Product elements, each read into a ProductsProduct whose public properties map to child elements
 * of the same name.
 */
using System;
using System.Xml.Serialization;
using FenviTec.Publisher.Data.Interfaces;

namespace FenviTec.Publisher.Data.DataEntities
{
    /// <summary>
    /// The Products entity set, as kept in App_Data/Products.xml.
    /// </summary>
    public class Products : IDataEntities<ProductsProduct>
    {
        /// <summary>
        /// Each row appears as its own Product element directly under the root, with no element
        /// wrapping the array.
        /// </summary>
        [XmlElement("Product")]
        public ProductsProduct[] Items { get; set; }
    }

    /// <summary>
    /// A row of the Products entity set.
    /// </summary>
    public class ProductsProduct : IDataEntity
    {
        /// <summary>
        /// EmPriceHistoriesPriceCodes.Load keys products by this value, so two products sharing an
        /// ID make that load throw.
        /// </summary>
        public int ID { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public string ProductDescription { get; set; }
        public string ModelNo { get; set; }
        public string SerialNo { get; set; }
        public DateTime PatAutoTest { get; set; }
        public int ProductCatID { get; set; }
        public int ProductSubCatID { get; set; }
        public int ManufacturerID { get; set; }
        public int SupplierID { get; set; }
        public int CountryOfOriginID { get; set; }
        public int LocationID { get; set; }
        public decimal CaseWeight { get; set; }
        public decimal CostPrice { get; set; }
        public DateTime Purchased { get; set; }
        public string Disposed { get; set; }
        public string ProductNotes { get; set; }
    }
}
