/*
 * Entity for one continent row: its id, its name and the countries that belong to it.
 */
namespace ContinentsEditor
{
    using System.Collections.Generic;
    
    public partial class Continent
    {
        public int ContinentId { get; set; }
        public string Name { get; set; }
    
        public virtual ICollection<Country> Countries { get; set; }
    }
}
