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
        /// exact name equality, so the text must match a stored country name.
        /// </summary>
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            string townName = txtTownName.Text;
            // int.Parse throws FormatException on empty or non-numeric text and OverflowException
            // past Int32 range.
            int population = int.Parse(txtPopulation.Text);
            var context = new WorldDbEntities();
            string countryName = txtCountryName.Text;
            var country = context.Countries.FirstOrDefault(x => x.Name == countryName);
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
