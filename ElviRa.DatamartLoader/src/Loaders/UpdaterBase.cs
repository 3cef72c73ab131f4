/*
 * Default IUpdate behavior: no pre-update indexes (a shared empty array) and a null partition
 * query, which UpdateLoader runs once; subclasses supply the statement and set TableName.
 */
namespace ElviRa.Morpheus.Loaders
{
    public abstract class UpdaterBase : IUpdate
    {
        private static readonly string[] Empty = new string[0];

        public abstract string UpdateStatement();
        public string TableName { get; set; }
        public virtual string[] PreUpdateIndexes()
        {
            return Empty;
        }

        public virtual string PartitionQuery()
        {
            return null;
        }
    }
}
