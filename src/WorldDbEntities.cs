/*
 * An Entity Framework DbContext for the world database that exposes continents, countries, towns
 * and sysdiagrams as sets for queries and saves.
 */
namespace ContinentsEditor
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.ComponentModel.DataAnnotations.Schema;
    
    public partial class WorldDbEntities : DbContext
    {
        public WorldDbEntities()
            : base("name=WorldDbEntities")
        {
        }
    
        /// <summary>
        /// Code-first model building is refused, so the model must come from the metadata named by
        /// the connection string.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        public DbSet<Continent> Continents { get; set; }
        public DbSet<Country> Countries { get; set; }
        public DbSet<sysdiagram> sysdiagrams { get; set; }
        public DbSet<Town> Towns { get; set; }
    }
}
