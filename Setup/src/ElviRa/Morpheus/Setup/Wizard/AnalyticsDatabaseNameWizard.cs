/*
 * Specialises the database-name step for the analytics metadata database, using a create-or-select
 * form. It is offered only when analytics integration is on and the base step agrees. Before
 * moving on it checks the chosen credentials. For an existing database it also checks the product
 * marker, the release and the right to change the schema. On success it saves the existing-user
 * choice and credentials into the context, then lets the base class finish.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup.Wizard
{
    public class AnalyticsDatabaseNameWizard : DatabaseNameWizard
    {
        public AnalyticsDatabaseNameWizard(FormInfo forminfo, DatabaseNameContext context) : base(forminfo, context) { }

        protected override BaseForm CreateForm()
        {
            return new DatabaseCreateOrSelectForm(_forminfo)
            {
                HeaderText = "Analytics metadata database",
                HelpImageResourceName = "etl-and-analytics",
            };
        }

        /// <summary>
        /// Supplies the context's Analytics settings to inherited DatabaseNameWizard members that
        /// read DatabaseInfo.
        /// </summary>
        protected override DatabaseInfoContext DatabaseInfo
        {
            get { return _ctx.Analytics; }
        }

        private DatabaseCreateOrSelectForm Form
        {
            get { return (DatabaseCreateOrSelectForm)_window; }
        }

        protected override void ActivateForm()
        {
            base.ActivateForm();

            // Runs after the base activation, so each time the page is shown the existing-user
            // panel reflects the context's saved choice and web-app credentials.
            Form.SetUseExistingUser(_ctx.UseExistingUser, _ctx.Analytics.WebAppDbParameters);
        }

        public override bool PreActivate()
        {
            return base.PreActivate() && _ctx.IntegrateAnalytics;
        }

        protected override bool CanProceed(string databaseName, bool exists, out string message)
        {
            // With an existing user, the typed username and password must open a connection to the
            // analytics server, and any exception text becomes the page's message. Otherwise
            // MixedModeAuthEnabled checks the server with the context's own credentials and
            // supplies its own message.
            if (Form.UseExistingUser)
            {
                try
                {
                    Database.TestConnection(_ctx.Analytics.DbServer, Form.Username, Form.Password, true);
                    message = null;
                }
                catch (Exception e)
                {
                    message = string.Format("Cannot connect to database:\n{0}", e.Message);
                    return false;
                }
            }
            else if (!MixedModeAuthEnabled(_ctx.Analytics.DbServer, _ctx.Analytics.DbUser, _ctx.Analytics.DbPassword, out message))
            {
                return false;
            }

            if (exists)
            {
                var productInfo = _runtimeInfo.ProductVersion(databaseName);

                // A database with no recorded product is treated as an analytics one, and any
                // other product name is refused.
                if ((productInfo.Product ?? Constants.Analytics) != Constants.Analytics)
                {
                    message = string.Format("{0} is not a Agility Analytics database.  Please pick another database.", databaseName);
                    return false;
                }

                // Only MajorMinor values are compared, so a database from a newer release than the
                // one being installed is refused.
                if (productInfo.Version.MajorMinor() > _ctx.NewAppVersion.MajorMinor())
                {
                    message = string.Format("Datamart release {0} cannot use Analytics database {1} (release {2})", _ctx.NewAppVersion, databaseName, productInfo.Version);
                    return false;
                }

                // The connection is disposed after the permission query. DDL rights are required
                // because the setup changes the database structure.
                using (var conn = _runtimeInfo.GetNewConnection())
                {
                    var databasePermissions = Database.GetPermissions(databaseName, conn);

                    if (!databasePermissions.CanExecuteDDL)
                    {
                        message = string.Format("Your SQL Server permissions for {0} prevent you from changing database structure. Please select another database or specify different SQL Server credentials.",
                            databaseName);
                        return false;
                    }
                }
            }

            message = null;
            return true;
        }

        public override void Proceeded()
        {
            _ctx.UseExistingUser = Form.UseExistingUser;
            if (Form.UseExistingUser)
            {
                _ctx.Analytics.WebAppDbParameters.WebAppDbUser = Form.Username;
                _ctx.Analytics.WebAppDbParameters.WebAppDbPassword = Form.Password;
            }

            base.Proceeded();
        }
    }
}
