using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ContinentsEditor
{
    public partial class AddTown : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Town name and country name are stored exactly as typed, and the country is looked up by
        /// exact name equality, so the text must match a stored country name. A population that is not
        /// a whole number, or a name that matches no country, shows a message and saves nothing.
        /// </summary>
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            string townName = txtTownName.Text;
            if (!int.TryParse(txtPopulation.Text, out int population))
            {
                ltErrorMessage.Text = "Population must be a whole number.";
                return;
            }
            using var context = new WorldDbEntities();
            string countryName = txtCountryName.Text;
            var country = context.Countries.FirstOrDefault(x => x.Name == countryName);
            if (country == null)
            {
                ltErrorMessage.Text = "No country has that name.";
                return;
            }
            var town = new Town
            {
                Name = townName,
                Population = population,
                CountryId = country.CountryId
            };
            context.Towns.Add(town);
            context.SaveChanges();

        }
    }
}
