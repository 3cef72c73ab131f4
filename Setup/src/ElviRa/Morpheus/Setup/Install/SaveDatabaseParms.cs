/*
 * Records a database's server, name and user as three registry values under the instance key. Each
 * value is named with the type prefix, so type Datamart writes DatamartDbServer, DatamartDbName
 * and DatamartDbUser, and rollback restores each old value.
 */
using System;

namespace ElviRa.Morpheus.Setup.Install
{
    /// <summary>
    /// Step to record database parameters to the registry.
    /// </summary>
    public class SaveDatabaseParms : InstallSequence
    {
        #region Constructors

        public SaveDatabaseParms(string type, string server, string database, string user, string instanceKey)
            : base(String.Format("Save {0} database parameters", type))
        {
            Add(new InstallReg(instanceKey, type + "DbServer", server));
            Add(new InstallReg(instanceKey, type + "DbName", database));
            Add(new InstallReg(instanceKey, type + "DbUser", user));
        }

        /// <summary>
        /// Unpacks DatabaseParameters into the first constructor, so both paths write the same
        /// three values.
        /// </summary>
        public SaveDatabaseParms(DatabaseParameters parameters, string instanceKey) : this(parameters.Type, parameters.DbServer, parameters.DbName, parameters.DbUser, instanceKey)
        {
            /* Nop */
        }

        #endregion
    }
}
