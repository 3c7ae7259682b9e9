/*
 * Drives Default.aspx and AddTown.aspx over HTTP through a Browser against the shared Site
 * fixture, seeding rows directly with Site.Sql and checking both the returned HTML and the
 * database afterwards. Each test seeds its own continent and uses Site.Unique names, so no test
 * depends on rows another one made. Pick stores the continent id that Post appends to every form
 * post, so Pick (or setting continent) must come before Post. Because Browser.Post reads hidden
 * fields from the last page it loaded, each post builds on the page state left by the previous
 * call.
 */
namespace ContinentsEditor.Tests
{
    using System.Linq;
    using Xunit;

    /// <summary>
    /// The jobs of Default.aspx and AddTown.aspx, each on a continent, countries and towns of its own.
    /// </summary>
    public class PageTests(Site site) : IClassFixture<Site>
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test gets its own
        /// browser and its own session cookie.
        /// </summary>
        private readonly Browser browser = new Browser(site);
        /// <summary>
        /// The id sent as the listBoxContinents value on every Post; it stays 0 until Pick or a
        /// test sets it.
        /// </summary>
        private int continent;

        /// <summary>
        /// Stores a new continent, and a country and town in it when their names are given; returns their ids.
        /// </summary>
        private static int[] Seed(string country = null, string town = null)
        {
            // The result is laid out as continent, country and town id; a country or town that is
            // not asked for keeps 0 in its slot.
            var ids = new[] { (int)Site.Sql("INSERT INTO \"Continents\" (\"Name\") VALUES (@p0) RETURNING \"ContinentId\"",
                Site.Unique("Continent")), 0, 0 };
            if (country != null)
            {
                ids[1] = (int)Site.Sql("INSERT INTO \"Countries\" (\"Name\", \"Population\", \"Language\", \"ContinentId\") " +
                    "VALUES (@p0, @p1, @p2, @p3) RETURNING \"CountryId\"", country, 1000, "Old language", ids[0]);
            }
            if (town != null)
            {
                ids[2] = (int)Site.Sql("INSERT INTO \"Towns\" (\"Name\", \"Population\", \"CountryId\") " +
                    "VALUES (@p0, @p1, @p2) RETURNING \"TownId\"", town, 50, ids[1]);
            }
            return ids;
        }

        /// <summary>
        /// Opens Default.aspx and picks the continent; every later post keeps it picked, as a browser does.
        /// </summary>
        private void Pick(int id, bool pickFirstCountry = false)
        {
            continent = id;
            browser.Get("Default.aspx");
            // Posting with the list box as event target and an empty argument is the
            // selection-change postback that loads the picked continent.
            Post("listBoxContinents");
            if (pickFirstCountry)
            {
                // Select$0 selects grid row 0, and a freshly seeded continent has only the one
                // seeded country, so that row is it.
                Post("gridViewCountries", "Select$0");
            }
        }

        private void Post(string target, string argument = "", params string[] fields)
        {
            // The listBoxContinents pair goes last, and Browser.Post writes pairs in order, so it
            // overrides any value from the page; continent 5 adds "listBoxContinents", "5".
            browser.Post("Default.aspx", target, argument, fields.Concat(["listBoxContinents", continent.ToString()]).ToArray());
        }

        [Fact]
        public void ListsEveryContinent()
        {
            var id = Seed()[0];
            browser.Get("Default.aspx");
            // The expected option text is read back from the database, so the check covers the
            // exact option markup for the stored name.
            Assert.Contains($"<option value=\"{id}\">{Site.Sql("SELECT \"Name\" FROM \"Continents\" WHERE \"ContinentId\" = @p0", id)}<", browser.Html);
        }

        [Fact]
        public void PickingAContinentShowsItsCountriesAndClearsTheTowns()
        {
            string country = Site.Unique("Country"), town = Site.Unique("Town"), other = Site.Unique("Country");
            var first = Seed(country, town)[0];
            var second = Seed(other)[0];
            Pick(first, true);
            Assert.Contains(town, browser.Html);
            // Changing the field and posting the list box change switches continents; the first
            // continent's country and town must then vanish from the page.
            continent = second;
            Post("listBoxContinents");
            Assert.Contains(other, browser.Html);
            Assert.DoesNotContain(country, browser.Html);
            Assert.DoesNotContain(town, browser.Html);
        }

        [Fact]
        public void PickingACountryShowsItsTowns()
        {
            var town = Site.Unique("Town");
            Pick(Seed(Site.Unique("Country"), town)[0], true);
            Assert.Contains(town + " (50)", browser.Html);
        }

        [Fact]
        public void AddsACountryToThePickedContinent()
        {
            var country = Site.Unique("Country");
            Pick(Seed()[0]);
            Post("ButtonAddCountry");
            // An empty population is posted before the valid one, so the form must still accept
            // the next post; the check below looks only for the row with population 42.
            Post("btnAddCountry", "", "TextBoxAddCountryName", country, "TextBoxAddCountryPopulation", "", "TextBoxAddCountryLanguage", "L");
            Post("btnAddCountry", "", "TextBoxAddCountryName", country, "TextBoxAddCountryPopulation", "42", "TextBoxAddCountryLanguage", "L");
            Assert.Contains(country, browser.Html);
            // The new row must carry the picked continent's id.
            Assert.Equal(continent, Site.Sql("SELECT \"ContinentId\" FROM \"Countries\" WHERE \"Name\" = @p0 AND \"Population\" = @p1", country, 42));
        }

        [Fact]
        public void EditsACountry()
        {
            string country = Site.Unique("Country"), renamed = Site.Unique("Country");
            var ids = Seed(country);
            Pick(ids[0]);
            // Edit$0 puts row 0 into edit mode, which shows the current name as an input value.
            Post("gridViewCountries", "Edit$0");
            Assert.Contains($"value=\"{country}\"", browser.Html);
            // A non-numeric population "x" is posted first, then 7 on the next post.
            Post("EditCountry", "", "TextBoxAddCountryName", renamed, "TextBoxAddCountryPopulation", "x", "TextBoxAddCountryLanguage", "New");
            Post("EditCountry", "", "TextBoxAddCountryName", renamed, "TextBoxAddCountryPopulation", "7", "TextBoxAddCountryLanguage", "New");
            Assert.Contains(renamed, browser.Html);
            // concat_ws joins with single spaces, so the row must read for example "Country
            // 1a2b3c4d 7 New".
            Assert.Equal(renamed + " 7 New", Site.Sql(
                "SELECT concat_ws(' ', \"Name\", \"Population\", \"Language\") FROM \"Countries\" WHERE \"CountryId\" = @p0", ids[1]));
        }

        [Fact]
        public void DeletesACountryWithItsTowns()
        {
            var country = Site.Unique("Country");
            var ids = Seed(country, Site.Unique("Town"));
            Pick(ids[0]);
            Post("gridViewCountries", "Delete$0");
            Assert.DoesNotContain(country, browser.Html);
            // FULL JOIN USING counts the country row and its town rows together; a town left
            // behind without its country would make the count 1, not 0.
            Assert.Equal(0L, Site.Sql("SELECT count(*) FROM \"Towns\" FULL JOIN \"Countries\" USING (\"CountryId\") WHERE \"CountryId\" = @p0", ids[1]));
        }

        [Fact]
        public void AddsATownToThePickedCountry()
        {
            var town = Site.Unique("Town");
            var ids = Seed(Site.Unique("Country"));
            Pick(ids[0], true);
            // This opens the town form for the country picked above.
            Post("addTownButton");
            Post("ButtonAddTown", "", "TextBoxTownName", town, "TextBoxPopulation", "");
            Post("ButtonAddTown", "", "TextBoxTownName", town, "TextBoxPopulation", "77");
            Assert.Contains(town + " (77)", browser.Html);
            Assert.Equal(ids[1], Site.Sql("SELECT \"CountryId\" FROM \"Towns\" WHERE \"Name\" = @p0", town));
        }

        [Fact]
        public void EditsATown()
        {
            string town = Site.Unique("Town"), renamed = Site.Unique("Town");
            var ids = Seed(Site.Unique("Country"), town);
            Pick(ids[0], true);
            // Link returns the postback target of the first link whose id ends in EditTown; the
            // seeded country has one town, so it is that town's link.
            Post(browser.Link("EditTown"));
            Assert.Contains($"value=\"{town}\"", browser.Html);
            Post("ButtonEditTown", "", "TextBoxTownName", renamed, "TextBoxPopulation", "x");
            Post("ButtonEditTown", "", "TextBoxTownName", renamed, "TextBoxPopulation", "51");
            Assert.Contains(renamed + " (51)", browser.Html);
            Assert.Equal(renamed + " 51", Site.Sql("SELECT concat_ws(' ', \"Name\", \"Population\") FROM \"Towns\" WHERE \"TownId\" = @p0", ids[2]));
        }

        [Fact]
        public void DeletesATown()
        {
            var town = Site.Unique("Town");
            var ids = Seed(Site.Unique("Country"), town);
            Pick(ids[0], true);
            // As with EditTown, the only town's delete link is the first match.
            Post(browser.Link("DeleteTown"));
            Assert.DoesNotContain(town, browser.Html);
            Assert.Equal(0L, Site.Sql("SELECT count(*) FROM \"Towns\" WHERE \"TownId\" = @p0", ids[2]));
        }

        [Fact]
        public void AddTownPageAddsATownToTheNamedCountry()
        {
            string country = Site.Unique("Country"), town = Site.Unique("Town");
            var ids = Seed(country);
            browser.Get("AddTown.aspx");
            // The empty population comes first, then a country name field holding the town name,
            // which no country has, then the valid post.
            browser.Post("AddTown.aspx", "btnAdd", "", "txtTownName", town, "txtPopulation", "", "txtCountryName", country);
            Assert.Contains("Population must be a whole number.", browser.Html);
            browser.Post("AddTown.aspx", "btnAdd", "", "txtTownName", town, "txtPopulation", "12", "txtCountryName", town);
            Assert.Contains("No country has that name.", browser.Html);
            browser.Post("AddTown.aspx", "btnAdd", "", "txtTownName", town, "txtPopulation", "12", "txtCountryName", country);
            Assert.DoesNotContain("No country", browser.Html);
            // AddTown.aspx does not list towns, so the new town is looked for on Default.aspx
            // under the seeded country, shown as "name (population)".
            Pick(ids[0], true);
            Assert.Contains(town + " (12)", browser.Html);
        }
    }
}
