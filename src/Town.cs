/*
 * Entity for one town row, holding its name and population and its country's id.
 */
namespace ContinentsEditor
{
    public partial class Town
    {
        public int TownId { get; set; }
        public string Name { get; set; }
        public int Population { get; set; }
        public int CountryId { get; set; }
    
        public virtual Country Country { get; set; }
    }
}
