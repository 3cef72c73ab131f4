using System;
using ElviRa.Setup.Install;

namespace Setup.Actions
{
    /// <summary>
    /// After a database upgrade, which disables the full-text indexes while it runs, full-text
    /// search is switched on for the database and its indexes are enabled again. It runs under
    /// the same condition as the upgrade (none: always).
    /// </summary>
    public class ConfigureFulltextSearch : InstallSequence
    {
        public ConfigureFulltextSearch(string dbName, object connection, Func<bool> dbUpgradeCondition)
            : base("Configure full-text search for " + dbName, dbUpgradeCondition)
        {
            Add(new UseDatabase(dbName, connection));
            Add(new EnableFulltextSearch(connection));
            Add(new EnableFullTextIndexes(connection));
        }
    }
}
