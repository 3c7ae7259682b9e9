/*
 * Entity for one country row, with population, language and the id of its continent, plus
 * navigation to that continent and to its towns.
 */
namespace ContinentsEditor
{
    using System.Collections.Generic;
    
    public partial class Country
    {
        public int CountryId { get; set; }
        public string Name { get; set; }
        public int Population { get; set; }
        public string Language { get; set; }
        public int ContinentId { get; set; }
    
        public virtual Continent Continent { get; set; }
        public virtual ICollection<Town> Towns { get; set; }
    }
}
