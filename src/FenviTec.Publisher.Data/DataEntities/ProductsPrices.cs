/*
 * Holds the rows that EmProductsPrices.Load builds: each product's fields copied over, plus the
 * Code, Name and Price of the product's lowest-ordinal price history when one exists.
 */
using System.Xml.Serialization;
using FenviTec.Publisher.Data.Interfaces;

namespace FenviTec.Publisher.Data.DataEntities
{
    /// <summary>
    /// The products joined with their first price (computed, not stored).
    /// </summary>
    public class ProductsPrices : IDataEntities<ProductsProductPrices>
    {
        [XmlElement("ProductPrices")]
        public ProductsProductPrices[] Items { get; set; }
    }

    /// <summary>
    /// A row of the ProductsPrices entity set.
    /// </summary>
    public class ProductsProductPrices : IDataEntity
    {
        /// <summary>
        /// Carries the product's ID, which Update uses to write the row back to the products.
        /// </summary>
        public int ID { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public string ProductDescription { get; set; }
        public string ModelNo { get; set; }
        public int LocationID { get; set; }
        public int ProductCatID { get; set; }
        public int ProductSubCatID { get; set; }
        public int SupplierID { get; set; }
        public int ManufacturerID { get; set; }
        /// <summary>
        /// Copied from the product, separate from Price below.
        /// </summary>
        public decimal CostPrice { get; set; }
        /// <summary>
        /// Code, Name and Price keep their defaults when the product has no price history.
        /// </summary>
        public string Code { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
    }
}
