/*
 * Base wizard page for naming the database to install into; PreActivate is true only for the
 * Install action. On activation it builds a DatabaseRuntimeInfo from the stored server details,
 * fills the form's list with existing database names, and preselects the stored name. Proceeding
 * runs shared checks before handing off to the subclass's CanProceed: the name is present, it is
 * not a system database, it is new or existing as the form expects, and a new database may be
 * created. Proceeded saves the name. The Data Mart subclass adds the choice of database user and
 * validates an existing database's product, release and DDL permissions.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup.Wizard
{
    public abstract class DatabaseNameWizard : BaseWizard
    {
        protected readonly DatabaseNameContext _ctx;
        /// <summary>
        /// Created fresh in ActivateForm, so Proceeding relies on the page having been activated
        /// first.
        /// </summary>
        protected DatabaseRuntimeInfo _runtimeInfo;

        protected DatabaseNameWizard(FormInfo forminfo, DatabaseNameContext context)
            :
                base(forminfo)
        {
            _ctx = context;
        }

        protected abstract DatabaseInfoContext DatabaseInfo { get; }

        internal DatabaseNameForm Form
        {
            get { return (DatabaseNameForm)_window; }
        }

        public override bool PreActivate()
        {
            return SetupAction.Install == _ctx.Action;
        }

        protected override void ActivateForm()
        {
            _runtimeInfo = new DatabaseRuntimeInfo(DatabaseInfo);
            Form.Items.Clear();

            // Items are stored as CaseInsensitiveString, the same type the select form's Value
            // setter looks up with IndexOf.
            Form.Items.AddRange(_runtimeInfo.ExistingDatabases.Select(dbname => new CaseInsensitiveString(dbname)).ToArray());
            // Must run after the list is filled, since the select form's setter picks the matching
            // list entry.
            Form.Value = DatabaseInfo.DbName;
        }

        public override void Proceeded()
        {
            DatabaseInfo.DbName = Form.Value;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Any exception here should be catch and reported back to the caller")]
        public override bool Proceeding(out string message)
        {
            var dbname = Form.Value;
            if (dbname == null)
            {
                message = "Please enter a database name.";
                return false;
            }
            if (Database.IsSystem(dbname))
            {
                message = string.Format("Setup cannot install into {0} system database.  Please pick a Agility Datamart database.", dbname);
                return false;
            }

            // The two checks below pair ValueIsNew with exists: a new name must not exist yet, and
            // a picked name must exist, for example a listed database dropped since activation
            // fails the second check.
            var exists = _runtimeInfo.DatabaseExists(dbname);
            if (Form.ValueIsNew && exists)
            {
                message = string.Format("A database with the name {0} already exists.  Please enter a new database name.", dbname);
                return false;
            }

            if (!Form.ValueIsNew && !exists)
            {
                message = string.Format("No database with the name {0} exists.  Please select a different database name.", dbname);
                return false;
            }

            // Only a database that does not exist yet needs server-level create permission, so
            // null is passed as the database name.
            if (!exists)
            {
                using (var runtime = _runtimeInfo.GetNewConnection())
                {
                    var permissionInfo = Database.GetPermissions(null, runtime);
                    if (!permissionInfo.CanCreateDatabase)
                    {
                        message =
                            string.Format(
                                "Your SQL Server permissions for {0} prevent you from creating a database.",
                                _runtimeInfo.DbServer);
                        return false;
                    }
                }
            }
            // All shared checks have passed; the subclass decides the rest and sets message
            // itself.
            return CanProceed(dbname, exists, out message);
        }

        protected abstract bool CanProceed(string databaseName, bool exists, out string message);

        /// <summary>
        /// Fails when server information cannot be read, or when the credentials use trusted
        /// authentication and the server reports IsIntegratedSecurityOnly as nonzero. A missing
        /// flag only yields a warning message with a true result. With non-trusted credentials the
        /// flag is not examined.
        /// </summary>
        protected bool MixedModeAuthEnabled(string dbServer, string dbUser, string dbPassword, out string message)
        {
            message = null;

            IDictionary<string, object> serverInfo;
            try
            {
                using (var conn = Database.GetConnection(dbServer, dbUser, dbPassword))
                {
                    serverInfo = Database.GetServerInfo(conn);
                }
            }
            catch (System.Exception e)
            {
                message = string.Format("Unable to retrieve server information:\n{0}", e.Message);
                return false;
            }
            if (Database.IsUsingTrustedAuth(dbServer, dbUser, dbPassword))
            {
                if (!serverInfo.ContainsKey("IsIntegratedSecurityOnly"))
                {
                    message = "Unable to determine whether SQL Server is configured to use Mixed Authentication mode.";
                }
                else if ((int)serverInfo["IsIntegratedSecurityOnly"] != 0)
                {
                    message = "Please configure SQL Server to use Mixed Authentication mode before proceeding.";
                    return false;
                }
            }
            return true;
        }
    }

    public class DatamartDatabaseNameWizard : DatabaseNameWizard
    {
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "6", Justification = "There would be little value to adding this check")]
        public DatamartDatabaseNameWizard(FormInfo forminfo, DatabaseNameContext context)
            : base(forminfo, context)
        { }

        protected override BaseForm CreateForm()
        {
            return new DatabaseCreateOrSelectForm(_forminfo) { HeaderText = "Data Mart database", HelpImageResourceName = "etl-and-datamart" };
        }

        protected override DatabaseInfoContext DatabaseInfo
        {
            get { return _ctx.Datamart; }
        }

        /// <summary>
        /// Hides the base Form property, returning the same window typed as
        /// DatabaseCreateOrSelectForm.
        /// </summary>
        private DatabaseCreateOrSelectForm Form
        {
            get { return (DatabaseCreateOrSelectForm)_window; }
        }

        protected override void ActivateForm()
        {
            base.ActivateForm();
            // Prefills the user choice and the Data Mart credentials saved in Proceeded.
            Form.SetUseExistingUser(_ctx.UseExistingUser, _ctx.Datamart.WebAppDbParameters);
        }

        protected override bool CanProceed(string databaseName, bool exists, out string message)
        {
            // A DBA-provided user is checked by connecting to the Data Mart server with its
            // credentials; otherwise the credentials stored for the Data Mart server must pass
            // MixedModeAuthEnabled.
            if (Form.UseExistingUser)
            {
                try
                {
                    Database.TestConnection(_ctx.Datamart.DbServer, Form.Username, Form.Password, true);
                    message = null;
                }
                catch (System.Exception e)
                {
                    message = string.Format("Cannot connect to database:\n{0}", e.Message);
                    return false;
                }
            }
            else
            {
                if (!MixedModeAuthEnabled(_ctx.Datamart.DbServer, _ctx.Datamart.DbUser, _ctx.Datamart.DbPassword, out message))
                { return false; }
            }
            if (exists)
            {
                var productVersion = _runtimeInfo.ProductVersion(databaseName);
                // A database with no recorded product counts as Data Mart; only a different
                // product name is rejected.
                if ((productVersion.Product ?? Constants.Datamart) != Constants.Datamart)
                {
                    message = string.Format("{0} is not a Agility Datamart database.  Please pick another database.", databaseName);
                    return false;
                }
                // Compares the MajorMinor values of the database release and the new application
                // version, refusing a database newer than the application.
                if (productVersion.Version.MajorMinor() > _ctx.NewAppVersion.MajorMinor())
                {
                    message = string.Format("Datamart Loader release {0} cannot use Datamart database {1} (release {2})",
                                            _ctx.NewAppVersion, databaseName, productVersion.Version);
                    return false;
                }
                // An existing database also needs DDL rights, checked on a fresh connection that
                // is disposed right after.
                using (var runtime = _runtimeInfo.GetNewConnection())
                {
                    if (!Database.GetPermissions(databaseName, runtime).CanExecuteDDL)
                    {
                        message =
                            string.Format("Your SQL Server permissions for {0} " +
                                          "prevent you from changing database structure. Please select another database or specify different SQL Server credentials.",
                                          databaseName);
                        return false;
                    }
                }
            }
            message = null;
            return true;
        }

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", MessageId = "ElviRa.Migrator.Setup.Utility.DatabaseInfoContext.UseExistingUser")]
        public override void Proceeded()
        {
            // The choice and, for a DBA-provided user, its credentials are saved before
            // base.Proceeded stores the database name; when setup creates the user, the stored web
            // app credentials are left unchanged.
            _ctx.UseExistingUser = Form.UseExistingUser;
            if (Form.UseExistingUser)
            {
                _ctx.Datamart.WebAppDbParameters.WebAppDbUser = Form.Username;
                _ctx.Datamart.WebAppDbParameters.WebAppDbPassword = Form.Password;
            }
            base.Proceeded();
        }
    }
}
