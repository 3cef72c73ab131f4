/*
 * Adds three InstallReg steps under instancekey that store the server, database name and user as
 * DbServer, DbName and DbUser.
 */
namespace ElviRa.Setup.Install {
    using Utility;

    public class SaveDatabaseParms : InstallSequence {

        public SaveDatabaseParms(string server, string database, string user, string instancekey) {
            Add(new InstallReg(instancekey, "DbServer",   server,   null));
            Add(new InstallReg(instancekey, "DbName",     database, null));
            Add(new InstallReg(instancekey, "DbUser",     user,     null));
        }

        public override string Description { get { return "Save database parameters"; } }

    }

}
