/*
 * Drives the site's back-office and member pages through a logged-in browser and checks the
 * rendered HTML against the seed rows. Each test logs in through the shared site fixture and gets
 * a page. It then posts search forms, grid sort, select and edit postbacks and detail-view
 * updates, and asserts on row order, filtered results, label texts and the URL it lands on. The
 * private helpers read invoice numbers, e-mail addresses, label texts and row postback targets out
 * of the HTML with regular expressions. The xUnit "Site" collection gives every test the same
 * fixture and keeps these tests from running in parallel. The encryption test rewrites Web.config,
 * so it retries the login until the back office answers again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;
using static FenviTec.Publisher.Tests.Forms;

namespace FenviTec.Publisher.Tests
{
    /// <summary>
    /// The back office of transactions, people, log entries, vend points and verification responses, the
    /// member's own transactions and the config encryption, through their pages against the seed data.
    /// Each test changes only seed rows that no other test reads.
    /// </summary>
    [Collection("Site")]
    public class BackOfficeTests
    {
        /// <summary>
        /// Prefix of the names that controls post under inside the master page's main content; grid
        /// and detail-view postback targets are built from it.
        /// </summary>
        private const string Main = "ctl00$MainContent$";

        /// <summary>
        /// Shared fixture from the collection; it logs browsers in and knows the site's root
        /// folder, where Web.config is read.
        /// </summary>
        private readonly SiteFixture _site;

        public BackOfficeTests(SiteFixture site)
        {
            _site = site;
        }

        [Fact]
        public void TransactionHeadersAreSortedSearchedAndSelected()
        {
            Browser browser = _site.LogIn("admin", "adminpass");
            const string grid = Main + "TransactionHeaders$GvControl";
            browser.Get("Admin/TransactionHeaders.aspx");
            // The default order puts the newest invoice first, which matches the transaction
            // headers manager ordering by TransactionDateTime descending; Before checks each
            // neighbouring pair.
            Assert.True(Before(browser.Html, "INV-2026-0003", "INV-2026-0002") && Before(browser.Html, "INV-2026-0002", "INV-2026-0001"));
            // Sorting on InvoiceNo makes the order ascending, so the first invoice now comes
            // before the third.
            browser.PostBack(grid, "Sort$InvoiceNo");
            Assert.True(Before(browser.Html, "INV-2026-0001", "INV-2026-0003"));

            // The search panel is opened with a plain post of its show button before its fields
            // and submit button are posted.
            browser.Post(Fields(), "SearchShowButton");
            browser.Post(Fields("TitleField", "Ms", "LocationField", "2", "DateFromField", "01/03/2026", "DateToField", "31/12/2026"), "SearchSubmitButton");
            Assert.Equal(new[] { "INV-2026-0003" }, Invoices(browser.Html));
            // The title and location lists are posted as 0 and the lower date is left empty, so
            // name, surname and the upper date bound are what leave a single invoice.
            browser.Post(Fields("TitleField", "0", "LocationField", "0", "DateFromField", "", "DateToField", "01/06/2026",
                                "NameField", "Harriet", "SurnameField", "Pemberton-Vale"), "SearchSubmitButton");
            Assert.Equal(new[] { "INV-2026-0001" }, Invoices(browser.Html));
            browser.Post(Fields(), "SearchClearButton");
            // Clearing the search brings back all three seed invoices.
            Assert.Equal(3, Invoices(browser.Html).Length);

            // RowCommand finds the Select command of the row that shows the invoice; selecting it
            // opens the detail page with that header's ID in the query.
            browser.PostBack(grid, RowCommand(browser.Html, "INV-2026-0002", "Select"));
            Assert.EndsWith("/Admin/TransactionHeaderDetail.aspx", browser.Url.AbsolutePath);
            Assert.EndsWith("ID=2", browser.Url.Query);
        }

        [Fact]
        public void AMemberSeesOnlyTheirOwnTransactions()
        {
            Browser browser = _site.LogIn("member", "memberpass");
            browser.Get("Member/Transactions.aspx");
            // Only the logged-in member's two invoices appear, newest first, and no Edit command
            // is rendered for a member.
            Assert.Equal(new[] { "INV-2026-0003", "INV-2026-0001" }, Invoices(browser.Html));
            Assert.DoesNotContain("Edit$", browser.Html);

            browser.Post(Fields(), "SearchShowButton");
            browser.Post(Fields("DateToField", "01/06/2026"), "SearchSubmitButton");
            Assert.Equal(new[] { "INV-2026-0001" }, Invoices(browser.Html));
            // The date bound is cleared and a title that matches none of the member's invoices is
            // posted, so the list comes back empty.
            browser.Post(Fields("DateToField", "", "TitleField", "Mr"), "SearchSubmitButton");
            Assert.Empty(Invoices(browser.Html));
        }

        [Fact]
        public void TransactionHeaderDetailShowsNamesAndTotalsBrowsesEditsAndLinks()
        {
            Browser browser = _site.LogIn("admin", "adminpass");
            const string details = Main + "TransactionHeader$DvControl";
            browser.Get("Admin/TransactionHeaderDetail.aspx?ID=1");
            Assert.Equal("Greenfield Leisure Centre", Label(browser.Html, "OrgLabel"));
            Assert.Equal("Harriet", Label(browser.Html, "PersonLabel"));
            // Totals are rendered with four decimals, as in 5.0000 units.
            Assert.Equal("5.0000", Label(browser.Html, "TotalUnitsLabel"));
            Assert.Equal("3104.0000", Label(browser.Html, "TotalAmountLabel"));

            browser.Get("Admin/TransactionHeaderDetail.aspx?ID=2");
            Assert.Equal("FenviTec Vending Ltd", Label(browser.Html, "OrgLabel"));
            Assert.Equal("Riverside Sixth Form College", Label(browser.Html, "DelOrgLabel"));
            Assert.Equal("Site", Label(browser.Html, "DelPersonLabel"));
            Assert.Equal("7.0000", Label(browser.Html, "TotalUnitsLabel"));
            Assert.Equal("683.0000", Label(browser.Html, "TotalAmountLabel"));
            // Next moves to the neighbouring header, here ID 1, and carries an empty
            // FilterExpressions in the query.
            browser.Post(Fields(), "NextButton");
            Assert.EndsWith("FilterExpressions=&ID=1", browser.Url.Query);

            browser.Get("Admin/TransactionHeaderDetail.aspx?ID=2");
            browser.PostBack(details, "Edit$0");
            // After any number of earlier options, the delivery organisation list must have value
            // 3 selected, so edit mode shows the stored DelOrgID.
            Assert.Matches("DelOrgIDField\"[^>]*>\\s*(<option[^>]*>[^<]*</option>\\s*)*<option selected=\"selected\" value=\"3\">", browser.Html);
            // Link finds the Update postback target; the changed field is posted with it, and the
            // label then shows the newly chosen organisation.
            browser.PostBack(Link(browser.Html, "Update"), "", Fields("DelOrgIDField", "4"));
            Assert.Equal("Hartley Business Park Management", Label(browser.Html, "DelOrgLabel"));

            // The row's LinkButton opens the transaction detail filtered to the same invoice, with
            // that transaction's ID.
            browser.PostBack(RowTarget(browser.Html, "Coin Mechanism CM-6", "LinkButton"), "");
            Assert.EndsWith("/Admin/TransactionDetail.aspx", browser.Url.AbsolutePath);
            Assert.EndsWith("FilterExpressions=InvoiceNo%3dINV-2026-0002&ID=4", browser.Url.Query);
        }

        [Fact]
        public void TransactionDetailShowsTheProductBrowsesTheInvoiceAndSaves()
        {
            Browser browser = _site.LogIn("admin", "adminpass");
            const string page = "Admin/TransactionDetail.aspx?FilterExpressions=InvoiceNo%3dINV-2026-0003&ID=6";
            browser.Get(page);
            // The product label joins the code and the name with a colon.
            Assert.Equal("SP-MOT-24: Spiral Motor 24V", Label(browser.Html, "ProductIDLabel"));
            // Next from ID 6 lands on ID 5 within the invoice filter in the query.
            browser.Post(Fields(), "NextButton");
            Assert.EndsWith("ID=5", browser.Url.Query);

            browser.Get(page);
            browser.PostBack(Main + "Transaction$DvControl", "Edit$0");
            Assert.Contains("<option selected=\"selected\" value=\"4\">SP-MOT-24 Spiral Motor 24V</option>", browser.Html);
            // Box finds the posted name of the Units text box; 12.5 checks that fractional units
            // survive the save.
            browser.PostBack(Link(browser.Html, "Update"), "", Fields("ProductIDField", "3", Box(browser.Html, "Units"), "12.5"));
            Assert.Equal("SP-COIN-06: Coin Mechanism CM-6 (GBP)", Label(browser.Html, "ProductIDLabel"));
            Assert.Contains("<td>12.5</td>", browser.Html);
        }

        [Fact]
        public void PeopleAreSearchedAndLeadToTheirDetailsAndAddresses()
        {
            Browser browser = _site.LogIn("admin", "adminpass");
            const string grid = Main + "People$GvControl";
            browser.Get("Admin/People.aspx");
            browser.Post(Fields(), "SearchShowButton");
            // Title plus an upper registration date leave only the admin account; the next search
            // uses a window between two dates so that only the member is left.
            browser.Post(Fields("TitleField", "Mr", "DateRegisteredTo", "10/01/2026"), "SearchSubmitButton");
            Assert.Equal(new[] { "admin@fenvitec.test" }, Emails(browser.Html));
            browser.Post(Fields("TitleField", "", "DateRegisteredFrom", "10/01/2026", "DateRegisteredTo", "20/01/2026"), "SearchSubmitButton");
            Assert.Equal(new[] { "member@fenvitec.test" }, Emails(browser.Html));
            // The check-box filters are posted as the strings true and false.
            browser.Post(Fields("DateRegisteredFrom", "", "DateRegisteredTo", "", "NameField", "Site", "SurnameField", "Administrator",
                                "ActiveField", "true", "ReceiveEmailField", "true", "DirectDebitSetupField", "false"), "SearchSubmitButton");
            Assert.Equal(new[] { "admin@fenvitec.test" }, Emails(browser.Html));

            // A row's e-mail link opens the address detail, whereas the grid's Select command
            // opens the person detail.
            browser.PostBack(RowTarget(browser.Html, "admin@fenvitec.test", "LinkButton"), "");
            Assert.EndsWith("/Admin/PersonAddressDetail.aspx", browser.Url.AbsolutePath);
            Assert.EndsWith("ID=1", browser.Url.Query);

            browser.Get("Admin/People.aspx");
            browser.Post(Fields(), "SearchShowButton");
            browser.Post(Fields("NameField", "Harriet"), "SearchSubmitButton");
            browser.PostBack(grid, RowCommand(browser.Html, "member@fenvitec.test", "Select"));
            Assert.EndsWith("/Admin/PersonDetail.aspx", browser.Url.AbsolutePath);
            Assert.EndsWith("ID=2", browser.Url.Query);
        }

        [Fact]
        public void PersonDetailChecksTheYearOfBirthAndSaves()
        {
            Browser browser = _site.LogIn("admin", "adminpass");
            browser.Get("Admin/PersonDetail.aspx?ID=1");
            Assert.Contains("<td>12/04/1979</td>", browser.Html);
            browser.PostBack(Main + "Person$DvControl", "Edit$0");
            Assert.Contains("<option selected=\"selected\" value=\"Mr\">Mr</option>", browser.Html);

            string update = Link(browser.Html, "Update");
            browser.PostBack(update, "", Fields("DobYear", "1850"));
            // The accepted range follows the current year: in a year Y the page accepts Y-100 to
            // Y, so 1850 is refused.
            int year = DateTime.Now.Year;
            Assert.Contains("Please enter a value between " + (year - 100) + " and " + year, browser.Html);
            // Only the year changes, so the stored date of birth keeps its day and month and moves
            // by one year.
            browser.PostBack(update, "", Fields("DobYear", "1980", "TitleField", "Dr", Box(browser.Html, "Mobile"), "07700 900002"));
            Assert.Contains("<td>12/04/1980</td>", browser.Html);
            Assert.Contains("<td>Dr</td>", browser.Html);
            Assert.Contains("07700 900002", browser.Html);
        }

        [Fact]
        public void PersonAddressDetailSavesAndReturnsToPeople()
        {
            Browser browser = _site.LogIn("admin", "adminpass");
            browser.Get("Admin/PersonAddressDetail.aspx?ID=1");
            Assert.Contains("Unit 4, Canalside Trading Estate", browser.Html);
            browser.PostBack(Main + "PersonAddress$DvControl", "Edit$0");
            browser.PostBack(Link(browser.Html, "Update"), "", Fields(Box(browser.Html, "Postcode"), "B7 4XR"));
            Assert.Contains("<td>B7 4XR</td>", browser.Html);
            // Exit leads back to the people list.
            browser.Post(Fields(), "ExitButton");
            Assert.EndsWith("/Admin/People.aspx", browser.Url.AbsolutePath);
        }

        [Fact]
        public void LogEntriesVendPointsAndVerificationResponsesAreListedSortedAndEdited()
        {
            Browser browser = _site.LogIn("admin", "adminpass");
            browser.Get("Admin/LogEntries.aspx");
            // Log entries are ordered by LogDateTime descending, so the later login entry comes
            // before the account creation entry; Page 1/1 shows that they fit on one page.
            Assert.True(Before(browser.Html, "User member logged in.", "Administrator account created."));
            Assert.Contains("Page 1/1", browser.Html);

            browser.Get("Admin/VerifyUserResponses.aspx");
            // Before sorting, at least one confirmed response appears after the first expired one.
            // Sorting by Response puts "Email..." before "Verification...", so every confirmed row
            // then comes first.
            Assert.False(browser.Html.LastIndexOf("Email address confirmed.") < browser.Html.IndexOf("Verification link expired."));
            browser.PostBack(Main + "VerifyUserResponses$GvControl", "Sort$Response");
            Assert.True(browser.Html.LastIndexOf("Email address confirmed.") < browser.Html.IndexOf("Verification link expired."));

            browser.Get("Admin/VendPoints.aspx");
            browser.PostBack(Main + "VendPoints$GvControl", RowCommand(browser.Html, "Hartley Business Park - Reception", "Edit"));
            browser.PostBack(Link(browser.Html, "Update"), "", Fields(Box(browser.Html, "Address"), "Building D, Hartley Business Park"));
            // The page is fetched afresh, so the saved address is read back rather than taken from
            // the edit postback.
            Assert.Contains("<td>Building D, Hartley Business Park</td>", browser.Get("Admin/VendPoints.aspx"));
        }

        [Fact]
        public void EncryptConfigEncryptsTheConnectionStringsAndTheSiteStillWorks()
        {
            Browser browser = _site.LogIn("admin", "adminpass");
            browser.Get("Admin/EncryptConfig.aspx");
            browser.Post(Fields(), "EncryptButton");
            Assert.Contains("Encrypted section connectionStrings sucessfully", browser.Html);
            string config = File.ReadAllText(Path.Combine(_site.Root, "Web.config"));
            // The connectionStrings section must now carry the DataProtectionConfigurationProvider
            // and its EncryptedData/CipherData/CipherValue form, while the forms section stays
            // readable.
            Assert.Matches("<connectionStrings configProtectionProvider=\"DataProtectionConfigurationProvider\">\\s*<EncryptedData><CipherData><CipherValue>", config);
            Assert.Contains("<forms loginUrl=\"~/Login.aspx\"", config);

            // the site restarts on the new Web.config (and forgets the roles): log in until the back office opens
            for (int attempt = 1; ; attempt++)
            {
                // Each attempt logs in anew because the restart drops the session and roles; after
                // the 30th attempt the loop stops regardless and the asserts below decide.
                browser = _site.LogIn("admin", "adminpass");
                browser.Get("Admin/EncryptConfig.aspx");
                if (browser.Url.AbsolutePath.EndsWith("/Admin/EncryptConfig.aspx") || attempt == 30)
                {
                    break;
                }

                Thread.Sleep(1000);
            }

            browser.Post(Fields(), "EncryptButton");
            // A second encryption is refused as already done, and the home page still renders its
            // footer after the restart.
            Assert.Contains("Section connectionStrings is already encrypted", browser.Html);
            Assert.Contains("id=\"footer\"", browser.Get("Default.aspx"));
        }

        private static bool Before(string html, string first, string second)
        {
            // The first text must be present; a missing second text gives -1, which makes the
            // result false.
            return html.IndexOf(first) >= 0 && html.IndexOf(first) < html.IndexOf(second);
        }

        private static string[] Invoices(string html)
        {
            // Collects invoice numbers in page order, taken only from whole table cells.
            return Regex.Matches(html, "<td>(INV-[0-9-]+)</td>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        private static string[] Emails(string html)
        {
            // Collects addresses at the test domain; [^<@] keeps each match inside a single cell.
            return Regex.Matches(html, "<td>([^<@]+@fenvitec\\.test)</td>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        /// <summary>Returns the text of the label with the given ID (Mono ends a grid footer's IDs with _-1).</summary>
        private static string Label(string html, string id)
        {
            // Group 2 holds the label text; a label that is not found gives an empty string,
            // because a failed match's groups are empty.
            return Regex.Match(html, "<span id=\"[^\"]*_" + id + "(_-1)?\">([^<]*)</span>").Groups[2].Value;
        }

        /// <summary>Returns the postback target of the control with the given ID in the row that shows the text.</summary>
        private static string RowTarget(string html, string text, string id)
        {
            // Row narrows the HTML to the row that shows the text. The regex then reads the target
            // from its __doPostBack call, whose quotes are HTML-encoded as &#39;, and requires the
            // target to end in $ plus the ID. The result is empty when nothing matches.
            return Regex.Match(Row(html, text), "__doPostBack\\(&#39;([^&]+\\$" + id + ")&#39;").Groups[1].Value;
        }
    }
}
