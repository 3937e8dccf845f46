using System;
using System.Linq;
using FenviTec.Publisher.Data.DataEntities;

namespace FenviTec.Publisher.Data.DataManagers
{
    /// <summary>
    /// Manages the products joined with their first price (the price history with the lowest ordinal);
    /// a change is stored in the products.
    /// </summary>
    public class EmProductsPrices : EmBase<ProductsPrices, ProductsProductPrices>
    {
        /// <summary>
        /// Creates the manager of the products with their prices.
        /// </summary>
        public EmProductsPrices()
        {
            TextFieldNames = "ProductCode,ProductName";
            OrdinalFieldName = "ProductName";
            ForeignKeyFieldName = "ProductID";
        }

        public override int Update(ProductsProductPrices child)
        {
            return UpdateStored(new EmProducts(), child);
        }

        protected override ProductsPrices Load()
        {
            var prices = new EmPriceHistoriesPriceCodes().Select("Ordinal", "Ascending", null);
            var rows = new EmProducts().Select(null, null, null).Select(product =>
            {
                var row = CopyFields(product, new ProductsProductPrices());
                var price = prices.FirstOrDefault(p => p.ProductID == product.ID);
                if (price != null)
                {
                    row.Code = price.Code;
                    row.Name = price.Name;
                    row.Price = price.Price;
                }

                return row;
            });

            return new ProductsPrices { Items = rows.ToArray() };
        }

        protected override void Save(ProductsPrices parent)
        {
            throw new NotSupportedException("The products with their prices are stored through the products.");
        }
    }
}
