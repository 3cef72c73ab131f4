/*
 * Creates a SQL Server login and a database user with the same generated name, adds the user to a
 * database role, and records the name in the registry. Steps run registry, login, user, role.
 * Rollback goes backwards, so role membership is dropped before the user and the user before the
 * login. Each subclass fixes the registry prefix and the role: db_datareader for Enterprise,
 * db_owner for Datamart and Analytics.
 */
using System;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup.Install {
    public class InstallSecureUser : InstallSequence {
        private readonly string _username;

        #region Constructors

        public InstallSecureUser(string type, string instanceKey, string database, object cn, Credentials credentials, DatabaseRole role) 
        {
            _username = credentials.UserName;
            // The password is passed through EscapeSql inside single quotes; the user name goes in
            // as given. The leading comment line ends with \n so CREATE LOGIN starts on its own
            // line.
            string addLoginSql = "--Add Login " + _username + "\n CREATE LOGIN " + _username + " WITH PASSWORD='" + credentials.Password.EscapeSql() + "', CHECK_POLICY = OFF, DEFAULT_LANGUAGE=us_english";

            // The rollback drops the login only if sys.syslogins lists it, so undoing a failed
            // CREATE LOGIN does not fail.
            string removeLoginSql = "IF EXISTS (SELECT * FROM sys.syslogins WHERE name='" + _username.EscapeSql() + "') DROP LOGIN " + _username;

            string createUserSql = "--Grant Access to " + _username + "\n CREATE USER " + _username + " FOR LOGIN " + _username;

            string removeUserSql = "DROP USER " + _username;

            // The enum value formats as its name, e.g. DatabaseRole.db_owner gives "ALTER ROLE
            // db_owner ADD MEMBER ...".
            string roleAssignSql = String.Format("--Add To Role\n ALTER ROLE {0} ADD MEMBER {1}", role, _username);

            string roleRemoveSql = String.Format("ALTER ROLE {0} DROP MEMBER {1}", role, _username);
            
            // The registry value name is type followed by SecureUser, under instanceKey.
            Add(new InstallReg(instanceKey, type + "SecureUser", _username));
            Add(new InstallSql(addLoginSql, removeLoginSql, cn, database));
            Add(new InstallSql(createUserSql, removeUserSql, cn, database));
            Add(new InstallSql(roleAssignSql, roleRemoveSql, cn, database));
        }

        #endregion

        public override string Description
        {
            get
            {
                return String.Format("Create secure user {0}", _username);
            }
        }
    }

    public class InstallEnterpriseSecureUser : InstallSecureUser
    {
        public InstallEnterpriseSecureUser(string instanceKey, string database, object cn, Credentials credentials) : 
            base(Constants.Enterprise, instanceKey, database, cn, credentials, DatabaseRole.db_datareader)
        {
        }
    }

    public class InstallDatamartSecureUser : InstallSecureUser
    {
        public InstallDatamartSecureUser(string instanceKey, string database, object cn, Credentials credentials) :
            base(Constants.Datamart, instanceKey, database, cn, credentials, DatabaseRole.db_owner)
        {
        }
    }

    public class InstallAnalyticsSecureUser : InstallSecureUser {
        public InstallAnalyticsSecureUser(string instanceKey, string database, object cn, Credentials credentials) :
            base(Constants.Analytics, instanceKey, database, cn, credentials, DatabaseRole.db_owner) {
        }
    }
}
