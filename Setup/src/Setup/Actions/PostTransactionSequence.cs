/*
 * Queues database work that runs as commit steps after the main transaction: drop retired objects,
 * update statistics, configure full-text search and set legacy cardinality estimation.
 */
using System;
using ElviRa.Setup.Install;

namespace Setup.Actions
{
    public class PostTransactionSequence : CommitSequence
    {
        public PostTransactionSequence(string dbName, object connection, bool isHosted, Func<bool> dbUpgradeCondition)
            : base("Post-transaction database configuration for " + dbName)
        {
            Add(new DropRetiredObjects(dbName, connection));
            // Statistics are updated only for databases that are not hosted.
            if (!isHosted)
            {
                Add(new UpdateDatabaseStats(dbName, connection));
            }
            Add(new ConfigureFulltextSearch(dbName, connection, dbUpgradeCondition));
            Add(new SetLegacyCardinalityEstimation(dbName, connection));
        }

        /// <summary>
        /// On failure, this message tells the user to run setup again.
        /// </summary>
        protected override string TransactionFailureMessage
        {
            get { return "An error occurred during execution; you will need to run setup again."; }
        }
    }
}
