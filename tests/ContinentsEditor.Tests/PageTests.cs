namespace ContinentsEditor.Tests
{
    using System.Linq;
    using Xunit;

    /// <summary>
    /// The jobs of Default.aspx and AddTown.aspx, each on a continent, countries and towns of its own.
    /// </summary>
    public class PageTests : IClassFixture<Site>
    {
        private readonly Browser browser;
        private string continentId;

        public PageTests(Site site)
        {
            browser = new Browser(site);
        }

        private static int Continent(string name)
        {
            return (int)Site.Sql("INSERT INTO \"Continents\" (\"Name\") VALUES (@p0) RETURNING \"ContinentId\"", name);
        }

        private static int Country(string name, int continentId)
        {
            return (int)Site.Sql("INSERT INTO \"Countries\" (\"Name\", \"Population\", \"Language\", \"ContinentId\") " +
                "VALUES (@p0, @p1, @p2, @p3) RETURNING \"CountryId\"", name, 1000, "Old language", continentId);
        }

        private static int Town(string name, int countryId)
        {
            return (int)Site.Sql("INSERT INTO \"Towns\" (\"Name\", \"Population\", \"CountryId\") " +
                "VALUES (@p0, @p1, @p2) RETURNING \"TownId\"", name, 50, countryId);
        }

        /// <summary>
        /// Opens Default.aspx and picks the continent in the list box, as every later post keeps it picked.
        /// </summary>
        private void Pick(int continent)
        {
            continentId = continent.ToString();
            browser.Get("Default.aspx");
            Post("listBoxContinents");
        }

        private void Post(string target, string argument = "", params string[] fields)
        {
            browser.Post("Default.aspx", target, argument, fields.Concat(new[] { "listBoxContinents", continentId }).ToArray());
        }

        [Fact]
        public void ListsEveryContinent()
        {
            var name = Site.Unique("Continent");
            var id = Continent(name);
            browser.Get("Default.aspx");
            Assert.Contains("<option value=\"" + id + "\">" + name + "</option>", browser.Html);
        }

        [Fact]
        public void PickingAContinentShowsItsCountriesAndClearsTheTowns()
        {
            var continent = Continent(Site.Unique("Continent"));
            var country = Site.Unique("Country");
            var town = Site.Unique("Town");
            Town(town, Country(country, continent));
            var other = Continent(Site.Unique("Continent"));
            var otherCountry = Site.Unique("Country");
            Country(otherCountry, other);
            Pick(continent);
            Post("gridViewCountries", "Select$0");
            continentId = other.ToString();
            Post("listBoxContinents");
            Assert.Contains(otherCountry, browser.Html);
            Assert.DoesNotContain(country, browser.Html);
            Assert.DoesNotContain(town, browser.Html);
        }

        [Fact]
        public void PickingACountryShowsItsTowns()
        {
            var continent = Continent(Site.Unique("Continent"));
            var town = Site.Unique("Town");
            Town(town, Country(Site.Unique("Country"), continent));
            Pick(continent);
            Post("gridViewCountries", "Select$0");
            Assert.Contains(town + " (50)", browser.Html);
        }

        [Fact]
        public void AddsACountryToThePickedContinent()
        {
            var continent = Continent(Site.Unique("Continent"));
            var country = Site.Unique("Country");
            Pick(continent);
            Post("ButtonAddCountry");
            Post("btnAddCountry", "", "TextBoxAddCountryName", country, "TextBoxAddCountryPopulation", "42",
                "TextBoxAddCountryLanguage", "Language");
            Assert.Contains(country, browser.Html);
            Assert.Equal(42, Site.Sql("SELECT \"Population\" FROM \"Countries\" WHERE \"Name\" = @p0 AND \"ContinentId\" = @p1",
                country, continent));
        }

        [Fact]
        public void EditsACountry()
        {
            var continent = Continent(Site.Unique("Continent"));
            var country = Site.Unique("Country");
            var id = Country(country, continent);
            var renamed = Site.Unique("Country");
            Pick(continent);
            Post("gridViewCountries", "Edit$0");
            Assert.Contains("value=\"" + country + "\"", browser.Html);
            Post("EditCountry", "", "TextBoxAddCountryName", renamed, "TextBoxAddCountryPopulation", "7",
                "TextBoxAddCountryLanguage", "New language");
            Assert.Contains(renamed, browser.Html);
            Assert.Equal(renamed + " 7 New language", Site.Sql(
                "SELECT \"Name\" || ' ' || \"Population\" || ' ' || \"Language\" FROM \"Countries\" WHERE \"CountryId\" = @p0", id));
        }

        [Fact]
        public void DeletesACountryWithItsTowns()
        {
            var continent = Continent(Site.Unique("Continent"));
            var country = Site.Unique("Country");
            var id = Country(country, continent);
            Town(Site.Unique("Town"), id);
            Pick(continent);
            Post("gridViewCountries", "Delete$0");
            Assert.DoesNotContain(country, browser.Html);
            Assert.Equal(0L, Site.Sql("SELECT count(*) FROM \"Countries\" WHERE \"CountryId\" = @p0", id));
            Assert.Equal(0L, Site.Sql("SELECT count(*) FROM \"Towns\" WHERE \"CountryId\" = @p0", id));
        }

        [Fact]
        public void AddsATownToThePickedCountry()
        {
            var continent = Continent(Site.Unique("Continent"));
            var country = Country(Site.Unique("Country"), continent);
            var town = Site.Unique("Town");
            Pick(continent);
            Post("gridViewCountries", "Select$0");
            Post("addTownButton");
            Post("ButtonAddTown", "", "TextBoxTownName", town, "TextBoxPopulation", "77");
            Assert.Contains(town + " (77)", browser.Html);
            Assert.Equal(country, Site.Sql("SELECT \"CountryId\" FROM \"Towns\" WHERE \"Name\" = @p0", town));
        }

        [Fact]
        public void EditsATown()
        {
            var continent = Continent(Site.Unique("Continent"));
            var town = Site.Unique("Town");
            var id = Town(town, Country(Site.Unique("Country"), continent));
            var renamed = Site.Unique("Town");
            Pick(continent);
            Post("gridViewCountries", "Select$0");
            Post(browser.Link("EditTown"));
            Assert.Contains("value=\"" + town + "\"", browser.Html);
            Post("ButtonEditTown", "", "TextBoxTownName", renamed, "TextBoxPopulation", "51");
            Assert.Contains(renamed + " (51)", browser.Html);
            Assert.Equal(renamed + " 51", Site.Sql("SELECT \"Name\" || ' ' || \"Population\" FROM \"Towns\" WHERE \"TownId\" = @p0", id));
        }

        [Fact]
        public void DeletesATown()
        {
            var continent = Continent(Site.Unique("Continent"));
            var town = Site.Unique("Town");
            var id = Town(town, Country(Site.Unique("Country"), continent));
            Pick(continent);
            Post("gridViewCountries", "Select$0");
            Post(browser.Link("DeleteTown"));
            Assert.DoesNotContain(town, browser.Html);
            Assert.Equal(0L, Site.Sql("SELECT count(*) FROM \"Towns\" WHERE \"TownId\" = @p0", id));
        }

        [Fact]
        public void AddTownPageAddsATownToTheNamedCountry()
        {
            var continent = Continent(Site.Unique("Continent"));
            var country = Site.Unique("Country");
            Country(country, continent);
            var town = Site.Unique("Town");
            browser.Get("AddTown.aspx");
            browser.Post("AddTown.aspx", "btnAdd", "", "txtTownName", town, "txtPopulation", "12", "txtCountryName", country);
            Pick(continent);
            Post("gridViewCountries", "Select$0");
            Assert.Contains(town + " (12)", browser.Html);
        }
    }
}
