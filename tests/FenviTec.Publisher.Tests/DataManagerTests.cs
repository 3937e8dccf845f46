/*
 * Tests the data managers directly against XML files, without the web site. The constructor copies
 * every *.xml file of src/App_Data into a new temporary directory and sets the AppDomain's
 * "DataDirectory" to it, and Dispose deletes the directory. xUnit builds a new instance for each
 * test, so every test starts from an unchanged copy of the seed data. Many checks create a fresh
 * manager to read back a change, which shows that the change reached the file and not only the
 * instance that made it.
 */
using System;
using System.IO;
using System.Linq;
using FenviTec.Publisher.Data.DataEntities;
using FenviTec.Publisher.Data.DataManagers;
using FenviTec.Publisher.WebUI.Controllers;
using Xunit;

namespace FenviTec.Publisher.Tests
{
    /// <summary>
    /// The managers as the windows call them, on a temporary copy of the seed data.
    /// </summary>
    public sealed class DataManagerTests : IDisposable
    {
        private readonly string _directory;

        public DataManagerTests()
        {
            // The "N" format gives 32 hex digits without hyphens, so each test gets its own
            // directory.
            _directory = Path.Combine(Path.GetTempPath(), "fenvitec-data-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_directory);
            string seed = Path.Combine(SiteFixture.RepositoryRoot(), "src", "App_Data");
            foreach (string file in Directory.GetFiles(seed, "*.xml"))
            {
                File.Copy(file, Path.Combine(_directory, Path.GetFileName(file)));
            }

            // The ProductCats.xml check in the insert test reads this directory, so the managers
            // write their changes into this copy.
            AppDomain.CurrentDomain.SetData("DataDirectory", _directory);
        }

        public void Dispose()
        {
            // Recursive, so the copied files are removed along with the directory.
            Directory.Delete(_directory, true);
        }

        [Fact]
        public void FiltersReadEveryFormTheWindowsWrite()
        {
            var people = new EmPeople();
            // Filters accept an unquoted value, a quoted value compared case-insensitively
            // ('pemberton-vale'), and "and" to join conditions.
            Assert.Equal("Harriet", people.Select(null, null, "Title = Ms").Single().Name);
            Assert.Equal("Harriet", people.Select(null, null, "Surname = 'pemberton-vale' and Active = true").Single().Name);
            // A doubled single quote stands for one quote inside a quoted value; no seed person
            // matches it, so the filter must parse and return nothing.
            Assert.Empty(people.Select(null, null, "Name = 'O''Brien'"));
            people.Insert(new PeoplePerson { Name = "{Bob}" });
            // Braces in a filter value are doubled, so '{{Bob}}' matches the stored name "{Bob}".
            Assert.Equal("{Bob}", people.Select(null, null, "Name = '{{Bob}}'").Single().Name);

            DateTime registered = new DateTime(2026, 1, 10);
            // string.Format writes the dates in the current culture without quotes, and the filter
            // must still compare them as dates.
            Assert.Equal("Harriet", people.Select(null, null, string.Format("RegisteredDateTime > {0} and RegisteredDateTime < {1}", registered, registered.AddDays(10))).Single().Name);

            var products = new EmProducts();
            Assert.Equal("CM-6", products.Select(null, null, "ModelNo LIKE CM-6").Single().ModelNo);
            // LIKE with % matches a prefix: SM-24V and SM100 give two rows, while the unquoted
            // CM-6 without a wildcard matches one row exactly.
            Assert.Equal(2, products.Select(null, null, "ModelNo LIKE 'SM%'").Length);
            // Filtering on a field that the entity does not have throws ArgumentException.
            Assert.Throws<ArgumentException>(() => products.Select(null, null, "Colour = red"));

            var prices = new EmPriceHistoriesPriceCodes();
            // The joined manager filters on product and price code and returns fields from both
            // sides, the price name and the product's model number.
            PriceHistoriesPriceHistoryPriceCode price = prices.SelectPriceHistoriesPriceCodes("ProductID='1' and Code='TRD'").Single();
            Assert.Equal("Trade price", price.Name);
            Assert.Equal("SM100", price.ModelNo);
        }

        [Fact]
        public void SelectSortsOnAnyFieldBothWays()
        {
            var products = new EmProducts();
            // Sorting takes a field name and the words "Ascending" or "Descending".
            string[] ascending = products.Select("ModelNo", "Ascending", null).Select(p => p.ModelNo).ToArray();
            string[] descending = products.Select("ModelNo", "Descending", null).Select(p => p.ModelNo).ToArray();

            // In this order "CM-6" comes before "CUP7" and "SM-24V" before "SM100", so '-' sorts
            // ahead of letters and digits.
            Assert.Equal(new[] { "C200", "CM-6", "CUP7", "SM-24V", "SM100" }, ascending);
            Assert.Equal(ascending.Reverse(), descending);
            // IDs run from 5 down to 1: the seed data has five products.
            Assert.Equal(new[] { 5, 4, 3, 2, 1 }, products.Select("ID", "Descending", null).Select(p => p.ID));
        }

        [Fact]
        public void InsertAndUpdateLastInTheFile()
        {
            var cats = new EmProductCats();
            // The seed data has three categories, so the insert returns ID 4; a fresh manager then
            // offers 5, which shows the new row was written to the file.
            int id = cats.Insert(new ProductCatsProductCat { Name = "Tools", Ordinal = 4 });
            Assert.Equal(4, id);
            Assert.Equal(5, new EmProductCats().GetNewRecordId());

            ProductCatsProductCat old = new EmProductCats().SelectChildById(id);
            var changed = new ProductCatsProductCat { ID = id, Name = "Engineer tools", Ordinal = 4 };
            // Update takes the original and the changed record and returns the record's ID.
            Assert.Equal(id, cats.Update(new ProductCatsProductCat { ID = id, Name = old.Name, Ordinal = 4 }, changed));
            Assert.Equal("Engineer tools", new EmProductCats().SelectById(id).Single().Name);
            Assert.Contains("<Name>Engineer tools</Name>", File.ReadAllText(Path.Combine(_directory, "ProductCats.xml")));

            // Updating an ID that does not exist returns 0 and puts the reason in Message.
            Assert.Equal(0, cats.Update(new ProductCatsProductCat { ID = 99 }));
            Assert.Equal("Record 99 was not found.", cats.Message);

            var joined = new EmPriceHistoriesPriceCodes();
            PriceHistoriesPriceHistoryPriceCode price = joined.SelectChildById(1);
            price.Price = 1234.50m;
            // Updating through the joined manager writes the price back to the price-history file.
            joined.Update(price);
            Assert.Equal(1234.50m, new EmPriceHistories().SelectChildById(1).Price);
        }

        [Fact]
        public void PasswordsAreSeededHashedAndChecked()
        {
            var people = new EmPeople();
            // The seeded username "member" is taken regardless of case, so the insert returns 0
            // and sets Message.
            Assert.Equal(0, people.InsertPerson(new PeoplePerson { Username = "MEMBER" }, "secret"));
            Assert.Equal("The username is already taken.", people.Message);

            int id = people.InsertPerson(new PeoplePerson { Username = "newcomer", Name = "New" }, "Secret1");
            PeoplePerson person = new EmPeople().SelectPersonByUsernameEmailMobile("newcomer");
            Assert.Equal(id, person.ID);
            // Each new person gets a 16-character seed, and the stored password is HashPassword of
            // that seed and the plain password.
            Assert.Equal(16, person.Seed.Length);
            Assert.Equal(EmPeople.HashPassword(person.Seed, "Secret1"), person.Password);

            people = new EmPeople();
            // The person has to be loaded before SetPasswordCheckOld, which checks the old
            // password of that loaded record.
            people.SelectChildById(id);
            Assert.False(people.SetPasswordCheckOld("wrong", "other"));
            Assert.Equal("The old password does not match.", people.Message);
            Assert.True(people.SetPasswordCheckOld("Secret1", "other"));
            Assert.Equal(EmPeople.HashPassword(person.Seed, "other"), new EmPeople().SelectPersonById(id).Password);

            // The PIN is four digits and is stored on the person as well as returned.
            string pin = new Authentication().GetNewPin(new EmPeople().SelectPersonById(id));
            Assert.Matches("^[0-9]{4}$", pin);
            Assert.Equal(pin, new EmPeople().SelectPersonById(id).Pin);
            // Looking up an unknown username returns null, not an exception.
            Assert.Null(new EmPeople().SelectPersonByUsernameEmailMobile("nobody"));
        }

        [Fact]
        public void MessagesFillTheirPlaceholders()
        {
            var person = new PeoplePerson { Title = "Ms", Name = "Harriet", Surname = "Vale", Email = "h@fenvitec.test" };
            var messages = new EmUserMessages();

            Assert.Equal("Welcome to fenvitec.test", messages.SelectPersonalisedMessageByKey("WebsiteWelcomeEmailSubject", person));
            Assert.Equal("New registration: Harriet Vale", messages.SelectPersonalisedMessageByKey("WebsiteWelcomeEmailAdminSubject", person));
            // {Person.*} and {Organisation.Name} placeholders are filled in; an unknown
            // placeholder such as {Person.Shoe} is left as it is.
            Assert.Equal("Ms h@fenvitec.test FenviTec {Person.Shoe}", EmUserMessages.ReplaceValues("{Person.Title} {Person.Email} {Organisation.Name} {Person.Shoe}", person));
            // An unknown message key gives null.
            Assert.Null(messages.SelectPersonalisedMessageByKey("NoSuchKey", person));
            // A form validation keeps its allowed values as one comma-separated string.
            Assert.Equal("Mr,Mrs,Miss,Ms,Dr", new EmFormValidations().SelectChildByKey("Title").Values);
        }
    }
}
