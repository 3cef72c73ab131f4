/*
 * Runs one SQL statement through InstallSql that turns on LEGACY_CARDINALITY_ESTIMATION in the
 * database's scoped configuration, using the given connection and database name.
 */
using ElviRa.Setup.Install;

namespace Setup.Actions
{
    public class SetLegacyCardinalityEstimation : InstallSql
    {
        public SetLegacyCardinalityEstimation(string dbname, object cn)
            : base(Sql, cn, dbname)
        { }

        private static string Sql
        {
            get
            {
                return @"--Set LEGACY_CARDINALITY_ESTIMATION
			ALTER DATABASE SCOPED CONFIGURATION SET LEGACY_CARDINALITY_ESTIMATION = ON;";
            }
        }
    }
}
