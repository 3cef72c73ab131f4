/*
 * Creates a randomly named SQL Server login with a random password, maps it into the database with
 * read and write roles, and returns a connection string for it. The constructor only queues steps,
 * and nothing runs until the sequence executes, but the credentials and connection string exist as
 * soon as it is built. Each SQL step carries its own undo statement. Rollback walks the steps in
 * reverse, so role memberships are dropped before database access is revoked and before the login
 * is dropped.
 */
using System;
using V1UTIL = ElviRa.Utility;
using V1SETUP = ElviRa.Setup;

namespace ElviRa.Setup.Install {
    public class InstallSecureUser : InstallSequence {
        private readonly String _username;

        /// <summary>
        /// 24 random bytes encode to a 32-character Base64 password, and the Base64 alphabet has no
        /// single quote that could break the SQL literal.
        /// </summary>
        private const int PasswordEntropy = 24;
        private static String GeneratePassword() {
            var passwordBytes = new Byte[PasswordEntropy];
            V1UTIL.V1Random.GetCryptoBytes(passwordBytes);
            return Convert.ToBase64String(passwordBytes);
        }

        private static String GenerateUsername(String prefix) {
            // The prefix plus the random number in hex, e.g. database Sales and 255 give Sales_FF.
            return String.Format("{0}_{1:X}", prefix, V1UTIL.V1Random.Next());
        }

        /// <summary>
        /// connectionString is assigned before any step has run, so it is set even if the sequence
        /// never executes.
        /// </summary>
        public InstallSecureUser(String instance, String server, String database, String instancekey, out String connectionString, object cn) {
            var username = GenerateUsername(database);
            var password = GeneratePassword();
            _username = username;
            var usernameQ = username.Replace("'","''"); //quoted username
            var usernameB = username.Replace("]", "]]"); //bracketed username

            //save username
            Add(new InstallReg(instancekey, "SecureUser", username));

            //create login
            var addUserToListLogins = String.Format("--Add Login {3}\n CREATE LOGIN [{0}] WITH PASSWORD = '{1}', CHECK_POLICY = OFF, DEFAULT_LANGUAGE=us_english", usernameB, password, database, username);
            var dropUserFromListLogins = String.Format("if exists (select * from sys.syslogins where name='{0}') EXEC sp_droplogin '{0}'", usernameQ);
            Add(new InstallSql(addUserToListLogins, dropUserFromListLogins, cn, database));

            //grant access
            var addUserToDatabase = String.Format("--Grant Access to {1}\n EXEC sp_grantdbaccess '{0}'", usernameQ, username);
            var dropUserFromDatabase = String.Format("EXEC sp_revokedbaccess '{0}'", usernameQ);
            Add(new InstallSql(addUserToDatabase, dropUserFromDatabase, cn, database));
            
            //add to datareader role
            var addRole = String.Format("--Add To Role\n EXEC sp_addrolemember 'db_datareader', '{0}'", usernameQ);
            var drpRole = String.Format("EXEC sp_droprolemember 'db_datareader', '{0}'", usernameQ);
            Add(new InstallSql(addRole, drpRole, cn, database));
            
            //add to datawriter role
            addRole = String.Format("--Add To Role\n EXEC sp_addrolemember 'db_datawriter', '{0}'", usernameQ);
            drpRole = String.Format("EXEC sp_droprolemember 'db_datawriter', '{0}'", usernameQ);
            Add(new InstallSql(addRole, drpRole, cn, database));

            //set default schema
            var defaultSchema = String.Format("--Set default schema\n alter user [{0}] with DEFAULT_SCHEMA=dbo", usernameB);
            // No undo statement is given for the default schema step.
            Add(new InstallSql(defaultSchema, cn, database));

            // The plain username and password go into the connection string; the quote and bracket
            // escaping applies only to the SQL statements.
            connectionString = Utility.Database.BuildConnectionString("ElviRa",
                                        instance, server, database, username, password);
        }

        public override String Description { get { return String.Format("Create secure user {0}", _username); } }
    }
}
