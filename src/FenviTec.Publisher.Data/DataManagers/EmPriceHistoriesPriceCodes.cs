/*
 * Presents price histories as a read-only join. Each time Load runs, it reads all prices, products
 * and price histories and builds one row per price history. Each row gets Code and Name from its
 * price and the fields of its product. Inserts and updates are passed to EmPriceHistories, and
 * Save throws, so the joined set is never written as a whole.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviTec.Common.Data.Constants;
using FenviTec.Publisher.Data.DataEntities;

namespace FenviTec.Publisher.Data.DataManagers
{
    /// <summary>
    /// Manages the price histories joined with their price codes and products; a change is stored in the price histories.
    /// </summary>
    public class EmPriceHistoriesPriceCodes : EmBase<PriceHistoriesPriceCode, PriceHistoriesPriceHistoryPriceCode>
    {
        /// <summary>
        /// Creates the manager of the joined price histories.
        /// </summary>
        public EmPriceHistoriesPriceCodes()
        {
            // Rows are keyed by the price code rather than by ID.
            KeyFieldName = "Code";
            OrdinalFieldName = "Ordinal";
        }

        /// <summary>
        /// Returns the joined price histories that match the filter expressions.
        /// </summary>
        public PriceHistoriesPriceHistoryPriceCode[] SelectPriceHistoriesPriceCodes(string filterExpressions)
        {
            return Select(null, null, filterExpressions);
        }

        /// <summary>
        /// Returns the rows sorted on the named field.
        /// </summary>
        public List<PriceHistoriesPriceHistoryPriceCode> Sort(IEnumerable<PriceHistoriesPriceHistoryPriceCode> rows,
                                                               string fieldName, OrderByDirections direction)
        {
            // The direction enum becomes a descending flag; any value other than Descending sorts
            // ascending.
            return OrderRows(rows, fieldName, direction == OrderByDirections.Descending).ToList();
        }

        public override int Insert(PriceHistoriesPriceHistoryPriceCode child)
        {
            // The joined row is copied into a plain price history, so only the fields that type
            // has are stored.
            return new EmPriceHistories().Insert(CopyFields(child, new PriceHistoriesPriceHistory()));
        }

        public override int Update(PriceHistoriesPriceHistoryPriceCode child)
        {
            return UpdateStored(new EmPriceHistories(), child);
        }

        protected override PriceHistoriesPriceCode Load()
        {
            // Both lookups are built by ID; duplicate IDs in the prices or products make
            // ToDictionary throw.
            var prices = new EmPrices().Select(null, null, null).ToDictionary(p => p.ID);
            var products = new EmProducts().Select(null, null, null).ToDictionary(p => p.ID);
            var rows = new List<PriceHistoriesPriceHistoryPriceCode>();

            foreach (PriceHistoriesPriceHistory priceHistory in new EmPriceHistories().Select(null, null, null))
            {
                var row = CopyFields(priceHistory, new PriceHistoriesPriceHistoryPriceCode());
                PricesPrice price;
                // A price history whose price is missing keeps Code and Name unset instead of
                // failing.
                if (prices.TryGetValue(priceHistory.PriceID, out price))
                {
                    row.Code = price.Code;
                    row.Name = price.Name;
                }

                ProductsProduct product;
                if (products.TryGetValue(priceHistory.ProductID, out product))
                {
                    // The row's ID is reset after the product is copied in, so it keeps the price
                    // history's ID. For example, history 7 of product 3 stays 7 rather than taking
                    // any ID from the product.
                    CopyFields(product, row).ID = priceHistory.ID;
                }

                rows.Add(row);
            }

            return new PriceHistoriesPriceCode { Items = rows.ToArray() };
        }

        protected override void Save(PriceHistoriesPriceCode parent)
        {
            // Joined rows cannot be saved here; they must be changed through Insert or Update.
            throw new NotSupportedException("The joined price histories are stored through the price histories.");
        }
    }
}
