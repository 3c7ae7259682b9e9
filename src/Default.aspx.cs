/*
 * Drives a page for browsing and editing continents, countries and towns: picking a continent
 * fills the country grid, and picking a grid row fills the town list. Each handler opens its own
 * WorldDbEntities context, reads or writes, and then rebinds the affected control from that same
 * context so the change shows at once. State that carries across postbacks lives in the list box
 * selection, the grid's selected data key and two Session entries. "selectedCountryIndex" is
 * written by gridViewCountries_RowEditing and read by btn_UpdateCountry, and "selectedTownIndex"
 * is written by Edit_Command and read by btn_EditTown, so each save handler needs its matching
 * edit handler to run first.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Web;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ContinentsEditor
{
    public partial class Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Choosing a continent hides the town form and its open button and empties the town list,
        /// so towns from an earlier country are not left under a different continent. SelectedValue
        /// is parsed as an int and used as a ContinentId.
        /// </summary>
        protected void listBoxContinents_SelectedIndexChanged(object sender, EventArgs e)
        {
            addTownContainer.Visible = false;
            addTownButton.Visible = false;
            int selectedContinent = int.Parse(listBoxContinents.SelectedValue);
            using var context = new WorldDbEntities();
            var continent = context.Continents.FirstOrDefault(x => x.ContinentId == selectedContinent);
            // The grid is bound while the context is still open, because the using declaration
            // disposes it only when the method returns.
            gridViewCountries.DataSource = continent.Countries;
            gridViewCountries.DataBind();
            ButtonAddCountry.Visible = true;
            ListViewTowns.DataSource = null;
            ListViewTowns.DataBind();
        }
        protected void gridViewCountries_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected row's data key is read as a CountryId.
            int selectedCountry = int.Parse(gridViewCountries.SelectedDataKey.Value.ToString());
            using var context = new WorldDbEntities();
            var country = context.Countries.FirstOrDefault(x => x.CountryId == selectedCountry);
            ListViewTowns.DataSource = country.Towns;
            ListViewTowns.DataBind();
            addTownButton.Visible = true;
        }
        /// <summary>
        /// Puts the shared town form into add mode by showing ButtonAddTown and hiding
        /// ButtonEditTown; Edit_Command sets the opposite visibility.
        /// </summary>
        protected void btnAdd_click(object sender, EventArgs e)
        {
            addTownContainer.Visible = true;
            ButtonAddTown.Visible = true;
            ButtonEditTown.Visible = false;
        }
        protected void btnCountryContainer(object sender, EventArgs e)
        {
            addCountryContainer.Visible = true;
            btnAddCountry.Visible = true;

        }
        /// <summary>
        /// Adds a town to the country selected in the grid, so a grid row must already be selected.
        /// If the population does not parse, the method returns with no message and leaves the form
        /// as it is. The town is linked through the Country navigation property rather than through
        /// an id.
        /// </summary>
        protected void btn_AddTown(object sender, EventArgs e)
        {
            string townName = TextBoxTownName.Text;
            if (!int.TryParse(TextBoxPopulation.Text, out int population))
            {
                return;
            }
            int countryId = int.Parse(gridViewCountries.SelectedDataKey.Value.ToString());
            using var context = new WorldDbEntities();
            var country = context.Countries.FirstOrDefault(x => x.CountryId == countryId);
            var town = new Town
            {
                Name = townName,
                Population = population,
                Country = country
            };
            context.Towns.Add(town);
            context.SaveChanges();

            // The country is read again after SaveChanges so that the rebound list includes the
            // new town. For example, a country that had 3 towns now shows 4.
            var updateTowns = context.Countries.FirstOrDefault(x => x.CountryId == countryId);
            ListViewTowns.DataSource = updateTowns.Towns;
            ListViewTowns.DataBind();

            // Clears and hides the form so the next add starts empty.
            TextBoxTownName.Text = String.Empty;
            TextBoxPopulation.Text = String.Empty;
            addTownContainer.Visible = false;

        }
        /// <summary>
        /// Overwrites the country whose id gridViewCountries_RowEditing stored in Session. The
        /// country is attached to whichever continent is selected in the list box at save time. A
        /// population that does not parse ends the method silently.
        /// </summary>
        protected void btn_UpdateCountry(object sender, EventArgs e)
        {
            string countryName = TextBoxAddCountryName.Text;
            if (!int.TryParse(TextBoxAddCountryPopulation.Text, out int countryPopulation))
            {
                return;
            }
            string countryLanguage = TextBoxAddCountryLanguage.Text;
            int selectedContinent = int.Parse(listBoxContinents.SelectedValue);
            using var context = new WorldDbEntities();
            var continent = context.Continents.FirstOrDefault(x => x.ContinentId == selectedContinent);
            int countryId = int.Parse(Session["selectedCountryIndex"].ToString());
            var country = context.Countries.FirstOrDefault(x => x.CountryId == countryId);

            country.Name = countryName;
            country.Population = countryPopulation;
            country.Language = countryLanguage;
            country.Continent = continent;
            context.SaveChanges();
            // Rebinds from the continent's Countries so the grid shows the edited values.
            gridViewCountries.DataSource = continent.Countries;
            gridViewCountries.DataBind();
            addCountryContainer.Visible = false;

        }

        /// <summary>
        /// Creates a country under the continent selected in the list box. Only the population is
        /// checked, and a failed parse returns with no message. Name and language are saved exactly
        /// as typed.
        /// </summary>
        protected void btn_AddCountry(object sender, EventArgs e)
        {
            string countryName = TextBoxAddCountryName.Text;
            string countryLanguage = TextBoxAddCountryLanguage.Text;
            if (!int.TryParse(TextBoxAddCountryPopulation.Text, out int countryPopulation))
            {
                return;
            }
            int selectedContinent = int.Parse(listBoxContinents.SelectedValue);
            using var context = new WorldDbEntities();
            var continent = context.Continents.FirstOrDefault(x => x.ContinentId == selectedContinent);
            var country = new Country
            {
                Name = countryName,
                Population = countryPopulation,
                Language = countryLanguage,
                Continent = continent
            };
            context.Countries.Add(country);
            context.SaveChanges();
            gridViewCountries.DataSource = continent.Countries;
            gridViewCountries.DataBind();
            addCountryContainer.Visible = false;
            TextBoxAddCountryName.Text = String.Empty;
            TextBoxAddCountryPopulation.Text = String.Empty;
            TextBoxAddCountryLanguage.Text = String.Empty;
        }

        /// <summary>
        /// Shows the town form without the add button. ButtonEditTown is left with whatever
        /// visibility it already had.
        /// </summary>
        protected void ShowEditDialog(object sender, EventArgs e)
        {
            string countryToEditId = gridViewCountries.SelectedDataKey.Value.ToString();
            
            addTownContainer.Visible = true;
            ButtonAddTown.Visible = false;
        }
        /// <summary>
        /// Saves the name and population of the town whose id Edit_Command stored in Session. The
        /// grid's selected country is used only to rebind the town list.
        /// </summary>
        protected void btn_EditTown(object sender, EventArgs e)
        {
            string townName = TextBoxTownName.Text;
            if (!int.TryParse(TextBoxPopulation.Text, out int population))
            {
                return;
            }
            int countryId = int.Parse(gridViewCountries.SelectedDataKey.Value.ToString());
            int townId = int.Parse(Session["selectedTownIndex"].ToString());
            using var context = new WorldDbEntities();
            var town = context.Towns.FirstOrDefault(x => x.TownId == townId);
            town.Name = townName;
            town.Population = population;
            context.SaveChanges();
            var country = context.Countries.FirstOrDefault(x => x.CountryId == countryId);
            ListViewTowns.DataSource = country.Towns;
            ListViewTowns.DataBind();
            addTownContainer.Visible = false;

        }
        /// <summary>
        /// The command argument is parsed as a TownId. The form is filled from the stored town, and
        /// the id is put in Session so that it survives until the postback that btn_EditTown
        /// handles.
        /// </summary>
        protected void Edit_Command(object sender, CommandEventArgs e)
        {
            addTownContainer.Visible = true;
            ButtonAddTown.Visible = false;
            ButtonEditTown.Visible = true;
            int townId = int.Parse(e.CommandArgument.ToString());
            using var context = new WorldDbEntities();
            var town = context.Towns.FirstOrDefault(x => x.TownId == townId);
            TextBoxTownName.Text = town.Name;
            TextBoxPopulation.Text = town.Population.ToString();
            Session["selectedTownIndex"] = townId;

        }
        /// <summary>
        /// Removes the town named by the command argument. The removed entity's CountryId is still
        /// readable in memory after SaveChanges, and it is used to rebind the remaining towns.
        /// </summary>
        protected void DeleteTown_Command(object sender, CommandEventArgs e)
        {
            int townId = int.Parse(e.CommandArgument.ToString());
            using var context = new WorldDbEntities();
            Town townToDelete = context.Towns.FirstOrDefault(x => x.TownId == townId);
            context.Towns.Remove(townToDelete);
            context.SaveChanges();
            var country = context.Countries.FirstOrDefault(x => x.CountryId == townToDelete.CountryId );
            ListViewTowns.DataSource = country.Towns;
            ListViewTowns.DataBind();
        }
        protected void ListViewTowns_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        protected void gridViewCountries_ItemCommand(
            object sender, GridViewCommandEventArgs e)
        {
            if (e.CommandName.Equals("Insert"))
            {
                int countryIndex = 5;
            }
        }
        /// <summary>
        /// DataKeys maps the row index to that row's CountryId. The grid's EditIndex is never
        /// changed, so the row stays in read mode and editing happens in the country form. The id
        /// goes into Session for btn_UpdateCountry.
        /// </summary>
        protected void gridViewCountries_RowEditing(
            object sender, GridViewEditEventArgs e)
        {
            addCountryContainer.Visible = true;
            int selectedId = int.Parse(gridViewCountries.DataKeys[e.NewEditIndex].Value.ToString());
            using var context = new WorldDbEntities();
            var country = context.Countries.FirstOrDefault(x => x.CountryId == selectedId);
            TextBoxAddCountryName.Text = country.Name;
            TextBoxAddCountryPopulation.Text = country.Population.ToString();
            TextBoxAddCountryLanguage.Text = country.Language;
            EditCountry.Visible = true;
            Session["selectedCountryIndex"] = selectedId;
        }
        protected void gridViewCountries_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The row's key is mapped to a CountryId, and after the delete the removed entity's
            // ContinentId picks which continent's countries to rebind.
            int selectedId = int.Parse(gridViewCountries.DataKeys[e.RowIndex].Value.ToString());
            using var context = new WorldDbEntities();
            var countryToDelete = context.Countries.
                FirstOrDefault(x => x.CountryId == selectedId);
            context.Countries.Remove(countryToDelete);
            context.SaveChanges();
            var continent = context.Continents.FirstOrDefault(x => x.ContinentId == countryToDelete.ContinentId);
            gridViewCountries.DataSource = continent.Countries;
            gridViewCountries.DataBind();
        }
    }
}
