/*
 * Runs the catalogue's back-office pages and public lists through a Browser that posts ASP.NET
 * postbacks as event target and argument pairs, such as "Sort$ProductCode" or "Edit$0", and then
 * checks the HTML it gets back. The Forms helpers supply the field names: Box finds a text box by
 * its label, Link finds a command link's target and RowCommand finds a grid row's command. Every
 * admin test logs in through the shared SiteFixture, so all tests in the "Site" collection act on
 * one running site and its data. Sort checks compare where two texts appear in the page, and
 * filter checks test whether a text is present.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static FenviTec.Publisher.Tests.Forms;

namespace FenviTec.Publisher.Tests
{
    /// <summary>
    /// The catalogue: the back-office grids and details of products, sub-categories, manufacturers,
    /// suppliers, prices and price histories, the products with prices and their link, and the public lists.
    /// Each test leaves alone the seed rows that the others read.
    /// </summary>
    [Collection("Site")]
    public class CatalogueTests
    {
        /// <summary>
        /// Unique-name prefix of the controls under MainContent; joined with a control id it gives
        /// the event target that a postback names.
        /// </summary>
        private const string Main = "ctl00$MainContent$";

        /// <summary>
        /// Injected by xUnit as the "Site" collection fixture, so one instance is shared by every
        /// test class in that collection.
        /// </summary>
        private readonly SiteFixture _site;

        public CatalogueTests(SiteFixture site)
        {
            _site = site;
        }

        [Fact]
        public void ProductsAreSortedFilteredEditedAndSelected()
        {
            Browser browser = Admin();
            const string grid = Main + "Products$GvControl";
            browser.Get("Admin/Products.aspx");
            // The first sort on a column is ascending; posting the same sort again reverses it,
            // which the next assertion checks with the opposite pair of codes.
            browser.PostBack(grid, "Sort$ProductCode");
            Assert.True(browser.Html.IndexOf("SP-COIN-06") < browser.Html.IndexOf("SP-MOT-24"));
            browser.PostBack(grid, "Sort$ProductCode");
            Assert.True(browser.Html.IndexOf("VM-SNK-100") < browser.Html.IndexOf("VM-HDK-200"));

            // The search panel has to be shown before its fields can be submitted.
            browser.Post(Fields(), "SearchShowButton");
            // Category 2 keeps SP-MOT-24 and drops VM-SNK-100, which shows that the grid is
            // filtered and not only reordered.
            browser.Post(Fields("ProductCatField", "2"), "SearchSubmitButton");
            Assert.Contains("SP-MOT-24", browser.Html);
            Assert.DoesNotContain("VM-SNK-100", browser.Html);
            // Posting an empty category removes that filter, so only the model number C200
            // restricts the rows.
            browser.Post(Fields("ProductCatField", "", "ModelNoField", "C200"), "SearchSubmitButton");
            Assert.Contains("VM-HDK-200", browser.Html);
            Assert.DoesNotContain("SP-MOT-24", browser.Html);
            // Clearing the search brings back rows that both earlier filters had hidden.
            browser.Post(Fields(), "SearchClearButton");
            Assert.Contains("SP-MOT-24", browser.Html);

            // Edit puts the SP-MOT-24 row into edit mode; the update then posts only the serial
            // number box, found by its label in the edit-mode HTML.
            browser.PostBack(grid, RowCommand(browser.Html, "SP-MOT-24", "Edit"));
            browser.PostBack(Link(browser.Html, "Update"), "", Fields(Box(browser.Html, "Serial no."), "SM24-0001"));
            // A fresh GET reads the grid again, so the check sees stored data and not just the
            // update response.
            Assert.Contains("SM24-0001", browser.Get("Admin/Products.aspx"));

            // Select on a row moves to the detail page; for this product the test expects ID 4 in
            // the query.
            browser.PostBack(grid, RowCommand(browser.Html, "SP-MOT-24", "Select"));
            Assert.EndsWith("/Admin/ProductDetail.aspx", browser.Url.AbsolutePath);
            Assert.Contains("ID=4", browser.Url.Query);
            Assert.Contains("Spiral Motors", browser.Html);
        }

        [Fact]
        public void ProductDetailShowsNamesBrowsesInsertsAndEdits()
        {
            Browser browser = Admin();
            const string details = Main + "Product$DvControl";
            browser.Get("Admin/ProductDetail.aspx?ID=2");
            // The detail page shows lookup names for the category, sub-category, manufacturer,
            // supplier and country instead of their IDs; the surrounding > and < make each match a
            // whole cell text.
            foreach (string name in new[] { "Vending Machines", "Hot Drinks Machines", "Brennero Macchine", "Capital Coffee Equipment", "Italy" })
            {
                Assert.Contains(">" + name + "<", browser.Html);
            }

            // Next and Prev move between records and show the result in the query ID: from 2 to 3
            // and back to 2.
            browser.Post(Fields(), "NextButton");
            Assert.Contains("ID=3", browser.Url.Query);
            browser.Post(Fields(), "PrevButton");
            Assert.Contains("ID=2", browser.Url.Query);

            // "New$0" switches the DetailsView into insert mode; its HTML is kept so that every
            // Box lookup reads the insert form's labels.
            browser.PostBack(details, "New$0");
            string html = browser.Html;
            // Drop-downs are posted under their fixed field names with an ID as the value, and
            // text boxes under the names that Box finds from their labels.
            browser.PostBack(Link(html, "Insert"), "", Fields(
                Box(html, "Code"), "SP-HOP-01", Box(html, "Name"), "Zeta Coin Hopper", Box(html, "Model no."), "HOP1",
                "ProductCatIDField", "2", "ProductSubCatIDField", "3", "ManufacturerIDField", "3", "SupplierIDField", "3",
                "CountryOfOriginIDField", "1", Box(html, "Location ID"), "2", Box(html, "Case weight"), "2.5",
                Box(html, "Cost price"), "45.00", Box(html, "PAT test"), "02/03/2026 09:00:00", Box(html, "Purchased"), "01/03/2026 00:00:00"));
            // A successful insert ends on the detail page with the new record's numeric ID at the
            // end of the query.
            Assert.Matches("ID=[0-9]+$", browser.Url.Query);
            // The inserted record's path is kept so the record can be reloaded after the edit.
            string inserted = browser.Url.PathAndQuery;
            Assert.Contains(">Zeta Coin Hopper<", browser.Html);
            // Sub-category 3 is posted and shown as its name, Coin Mechanisms.
            Assert.Contains(">Coin Mechanisms<", browser.Html);
            Assert.Contains(">2.5<", browser.Html);
            Assert.Contains(">02/03/2026 09:00:00<", browser.Html);

            browser.PostBack(details, "Edit$0");
            // In edit mode the manufacturer drop-down preselects the stored manufacturer 3.
            Assert.Contains("selected=\"selected\" value=\"3\">Pennine Components<", browser.Html);
            browser.PostBack(Link(browser.Html, "Update"), "", Fields("ManufacturerIDField", "1"));
            // TrimStart removes the leading slash because Get takes paths relative to the site, as
            // every other call here does.
            Assert.Contains(">Albion Vending Systems<", browser.Get(inserted.TrimStart('/')));
            Assert.Contains(">Zeta Coin Hopper<", browser.Html);
        }

        /// <summary>
        /// Each row gives the list page, a sort expression, two texts that must appear in that
        /// order after sorting, a text that identifies the row to edit, the label of the box to
        /// edit, and the insert values as "label=value" pairs joined by ';'.
        /// </summary>
        [Theory]
        [InlineData("ProductSubCats", "Name", "Coin Mechanisms", "Snack Machines", "Coin Mechanisms", "Description",
                    "Category ID=3;Name=Lids;Description=Lids for cups;Ordinal=6")]
        [InlineData("Manufacturers", "TelNo", "Pennine Components", "Albion Vending Systems", "Pennine Components", "Tel. no.",
                    "Name=Zenith Vending;Website=http://zenith.example;Tel. no.=0161 496 0000")]
        [InlineData("Suppliers", "Email", "Severn Spares and Consumables", "Midland Vending Supplies", "Capital Coffee Equipment", "Contact",
                    "Name=Zenith Supplies;Contact=Desk;Email=desk@zenith.example;Tel. no.=0161 496 0001")]
        [InlineData("Prices", "Code", "Monthly hire", "Retail price", "HIRE", "Name", "Code=PROMO;Name=Promotion;Ordinal=4")]
        public void ListIsSortedEditedAndSelectedAndItsDetailEditsAndInserts(string list, string sort, string first, string second,
                                                                             string row, string title, string insert)
        {
            Browser browser = Admin();
            // Event target of the list's GridView, for example ctl00$MainContent$Prices$GvControl.
            string grid = Main + list + "$GvControl";
            // Removes the trailing "s" and adds "Detail": "ProductSubCats" becomes
            // "ProductSubCatDetail" and "Prices" becomes "PriceDetail".
            string detail = list.Substring(0, list.Length - 1) + "Detail";
            // The DetailsView container is named without "Detail", for example
            // "ProductSubCat$DvControl".
            string details = Main + detail.Replace("Detail", "") + "$DvControl";
            // Suffix " 1" marks the grid edit and " 2" the detail edit, so each check can tell
            // which step saved the text.
            string edited = "Edited " + list;
            browser.Get("Admin/" + list + ".aspx");
            browser.PostBack(grid, "Sort$" + sort);
            Assert.True(browser.Html.IndexOf(first) < browser.Html.IndexOf(second));

            // The row text belongs to a field that the edit leaves alone, so the same text still
            // finds the row for Select afterwards.
            browser.PostBack(grid, RowCommand(browser.Html, row, "Edit"));
            browser.PostBack(Link(browser.Html, "Update"), "", Fields(Box(browser.Html, title), edited + " 1"));
            Assert.Contains(edited + " 1", browser.Get("Admin/" + list + ".aspx"));

            browser.PostBack(grid, RowCommand(browser.Html, row, "Select"));
            Assert.EndsWith("/Admin/" + detail + ".aspx", browser.Url.AbsolutePath);
            Assert.Contains(">" + edited + " 1<", browser.Html);
            browser.PostBack(details, "Edit$0");
            browser.PostBack(Link(browser.Html, "Update"), "", Fields(Box(browser.Html, title), edited + " 2"));
            Assert.Contains(">" + edited + " 2<", browser.Html);

            browser.PostBack(details, "New$0");
            string html = browser.Html;
            // Turns the pairs into a name/value list: "Code=PROMO;Name=Promotion;Ordinal=4" gives
            // Box("Code"), "PROMO", Box("Name"), "Promotion", Box("Ordinal"), "4".
            string[] values = insert.Split(';').Select(pair => pair.Split('=')).SelectMany(pair => new[] { Box(html, pair[0]), pair[1] }).ToArray();
            browser.PostBack(Link(html, "Insert"), "", Fields(values));
            Assert.EndsWith("/Admin/" + detail + ".aspx", browser.Url.AbsolutePath);
            Assert.Matches("ID=[0-9]+$", browser.Url.Query);
            // values[3] is the second pair's value, "Promotion" in the Prices row and "Lids" in
            // the ProductSubCats row, and the new detail page must show it.
            Assert.Contains(">" + values[3] + "<", browser.Html);
        }

        [Fact]
        public void PriceHistoriesAreFilteredEditedAndSelectedAndTheirDetailEditsAndInserts()
        {
            Browser browser = Admin();
            const string grid = Main + "PriceHistories$GvControl";
            const string details = Main + "PriceHistory$DvControl";
            browser.Get("Admin/PriceHistories.aspx");
            // Sorted by price, the grid splits into two pages: SP-MOT-24-RRP is on page 1 and
            // VM-SNK-100-RRP only on page 2.
            browser.PostBack(grid, "Sort$Price");
            Assert.Contains("SP-MOT-24-RRP", browser.Html);
            Assert.DoesNotContain("VM-SNK-100-RRP", browser.Html);
            browser.PostBack(grid, "Page$2");
            Assert.Contains(">Page 2/2<", browser.Html);
            Assert.Contains("VM-SNK-100-RRP", browser.Html);

            browser.Post(Fields(), "SearchShowButton");
            // Filtering on product 2 keeps its HIRE history and drops the histories of other
            // products.
            browser.Post(Fields("ProductField", "2"), "SearchSubmitButton");
            Assert.Contains("VM-HDK-200-HIRE", browser.Html);
            Assert.DoesNotContain("VM-SNK-100-RRP", browser.Html);
            // Clearing the product filter while setting both price and location shows that the
            // filters combine; VM-HDK-200-RRP is dropped by the location.
            browser.Post(Fields("ProductField", "", "PriceField", "RRP", "LocationField", "2"), "SearchSubmitButton");
            Assert.Contains("SP-COIN-06-RRP", browser.Html);
            Assert.DoesNotContain("VM-HDK-200-RRP", browser.Html);
            browser.Post(Fields(), "SearchClearButton");
            Assert.Contains("VM-HDK-200-HIRE", browser.Html);

            browser.PostBack(grid, RowCommand(browser.Html, "SP-COIN-06-RRP", "Edit"));
            // Changing the merchant code also changes the text used to find the row for Select
            // below.
            browser.PostBack(Link(browser.Html, "Update"), "", Fields(Box(browser.Html, "Merchant code"), "SP-COIN-06-RETAIL"));
            Assert.Contains("SP-COIN-06-RETAIL", browser.Get("Admin/PriceHistories.aspx"));

            browser.PostBack(grid, RowCommand(browser.Html, "SP-COIN-06-RETAIL", "Select"));
            Assert.EndsWith("/Admin/PriceHistoryDetail.aspx", browser.Url.AbsolutePath);
            // The detail page shows the product code, the product name and the currency in a
            // single text.
            Assert.Contains(">SP-COIN-06: Coin Mechanism CM-6 (GBP)<", browser.Html);
            Assert.Contains(">Retail price<", browser.Html);
            browser.PostBack(details, "Edit$0");
            // Setting the price ID to 2 changes the shown price name from Retail price to Trade
            // price, alongside the new amount.
            browser.PostBack(Link(browser.Html, "Update"), "", Fields("PriceIDField", "2", Box(browser.Html, "Price"), "139.00"));
            Assert.Contains(">Trade price<", browser.Html);
            Assert.Contains(">139.00<", browser.Html);

            browser.PostBack(details, "New$0");
            string html = browser.Html;
            // Insert sets the product and price by drop-down ID and the rest by labelled boxes.
            browser.PostBack(Link(html, "Insert"), "", Fields("ProductIDField", "3", "PriceIDField", "3", Box(html, "Price"), "12.50",
                Box(html, "Merchant code"), "SP-COIN-06-HIRE", Box(html, "Ordinal"), "3", Box(html, "Starts"), "01/02/2026 00:00:00"));
            Assert.Matches("ID=[0-9]+$", browser.Url.Query);
            Assert.Contains(">SP-COIN-06-HIRE<", browser.Html);
            Assert.Contains(">01/02/2026 00:00:00<", browser.Html);
        }

        [Fact]
        public void ProductsWithPricesLinkToTheProductsPriceHistoriesOfThatCode()
        {
            Browser browser = Admin();
            browser.Get("Admin/ProductsPrices.aspx");
            // Ascending by product code, CN-CUP-7OZ comes before VM-HDK-200.
            browser.PostBack(Main + "ProductsPrices$GvControl", "Sort$ProductCode");
            Assert.True(browser.Html.IndexOf("CN-CUP-7OZ") < browser.Html.IndexOf("VM-HDK-200"));

            // Takes the first table row that mentions VM-HDK-200; the lazy match with Singleline
            // lets one match span lines but stop at the first closing tag.
            string row = Regex.Matches(browser.Html, "<tr.*?</tr>", RegexOptions.Singleline).Cast<Match>().First(m => m.Value.Contains("VM-HDK-200")).Value;
            // Posts the row's link button as the submitting control, with no extra fields.
            browser.Post(Fields(), Regex.Match(row, "name=\"([^\"]+LinkButton)\"").Groups[1].Value);
            Assert.EndsWith("/Admin/PriceHistories.aspx", browser.Url.AbsolutePath);
            Assert.Contains("VM-HDK-200-RRP", browser.Html);
            // The link filters on the product and on that row's price, so the same product's HIRE
            // history is left out.
            Assert.DoesNotContain("VM-HDK-200-HIRE", browser.Html);
            Assert.DoesNotContain("VM-SNK-100", browser.Html);

            // Sorting the price-history grid afterwards keeps the filter that the link set.
            browser.PostBack(Main + "PriceHistories$GvControl", "Sort$Price");
            Assert.Contains("VM-HDK-200-RRP", browser.Html);
            Assert.DoesNotContain("VM-HDK-200-HIRE", browser.Html);
        }

        [Fact]
        public void ProductListAndPriceListShowTheProducts()
        {
            // A browser that has not logged in, because these pages are public.
            Browser browser = _site.NewBrowser();
            browser.Get("ProductList.aspx");
            Assert.Contains("Albion Snackmaster 100", browser.Html);
            Assert.Contains("Six-tube coin changer for sterling coins", browser.Html);

            browser.Get("PriceList.aspx");
            // Collects every product list item; the Single calls below also require each product
            // to appear exactly once.
            List<string> items = Regex.Matches(browser.Html, "<li class=\"product\">(.*?)</li>", RegexOptions.Singleline).Cast<Match>().Select(m => m.Value).ToList();
            string albion = items.Single(item => item.Contains("Albion Snackmaster 100"));
            string cups = items.Single(item => item.Contains("7oz Paper Cups"));
            // A product with prices offers its merchant codes as options, retail before trade.
            Assert.Matches("<option value=\"VM-SNK-100-RRP\">Retail price</option>\\s*<option value=\"VM-SNK-100-TRD\">Trade price</option>", albion);
            // A product with no price history has no merchant-code drop-down, but it still gets a
            // button, as the next check shows for every item.
            Assert.DoesNotContain("PriceHistoryMerchantCode", cups);
            Assert.All(items, item => Assert.Contains("PayPalButton", item));

            // Pressing the button of a product without prices leaves the browser on the price
            // list.
            browser.Post(Fields(), Regex.Match(cups, "name=\"([^\"]+PayPalButton)\"").Groups[1].Value);
            Assert.EndsWith("/PriceList.aspx", browser.Url.AbsolutePath);

            string merchantCode = Regex.Match(albion, "name=\"([^\"]+PriceHistoryMerchantCode)\"").Groups[1].Value;
            // Posting the chosen merchant code with the button leads to the checkout page, which
            // shows that code.
            browser.Post(Fields(merchantCode, "VM-SNK-100-TRD"), Regex.Match(albion, "name=\"([^\"]+PayPalButton)\"").Groups[1].Value);
            Assert.EndsWith("/PayPal/checkout", browser.Url.AbsolutePath);
            Assert.Contains("hosted_button_id: VM-SNK-100-TRD", browser.Html);
            Assert.Contains("Nothing was paid.", browser.Html);
        }

        /// <summary>
        /// Logs in with the seeded admin account through the fixture and returns the browser the
        /// fixture gives back.
        /// </summary>
        private Browser Admin()
        {
            return _site.LogIn("admin", "adminpass");
        }
    }
}
