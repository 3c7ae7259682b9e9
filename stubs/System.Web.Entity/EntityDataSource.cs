// Stand-in for System.Web.Entity's EntityDataSource control, which Mono does not have and no
// registry serves. It holds only the properties Default.aspx sets and reads the named entity set
// for real through Entity Framework, from the named connection string.
namespace System.Web.UI.WebControls
{
    using System.Collections;
    using System.Data;
    using System.Data.Common;
    using System.Data.Entity.Core.EntityClient;
    using System.Data.Entity.Core.Metadata.Edm;
    using System.Linq;

    public class EntityDataSource : DataSourceControl
    {
        public string ConnectionString { get; set; }
        public string DefaultContainerName { get; set; }
        public string EntitySetName { get; set; }

        protected override DataSourceView GetView(string viewName)
        {
            return new EntityDataSourceView(this, viewName);
        }

        private class EntityDataSourceView : DataSourceView
        {
            private readonly EntityDataSource owner;

            public EntityDataSourceView(EntityDataSource owner, string viewName) : base(owner, viewName)
            {
                this.owner = owner;
            }

            /// <summary>
            /// Each row is a data record holding the entity's scalar properties by name.
            /// </summary>
            protected override IEnumerable ExecuteSelect(DataSourceSelectArguments arguments)
            {
                using (var connection = new EntityConnection(owner.ConnectionString))
                {
                    var set = connection.GetMetadataWorkspace()
                        .GetEntityContainer(owner.DefaultContainerName, DataSpace.CSpace)
                        .GetEntitySetByName(owner.EntitySetName, false);
                    var columns = string.Join(", ", set.ElementType.Properties.Select(p => "e.[" + p.Name + "]"));
                    var command = new EntityCommand(
                        "SELECT " + columns + " FROM [" + owner.DefaultContainerName + "].[" + set.Name + "] AS e", connection);
                    connection.Open();
                    return command.ExecuteReader(CommandBehavior.SequentialAccess).Cast<DbDataRecord>().ToList();
                }
            }
        }
    }
}
