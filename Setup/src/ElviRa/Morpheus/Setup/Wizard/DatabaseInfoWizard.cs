/*
 * Drives the wizard pages that ask for a database server and credentials, with one subclass per
 * target database choosing which DatabaseInfoContext it reads and writes. On activation the stored
 * values are copied into a DatabaseInfoForm, and the server box is locked unless the setup action
 * is Install. Proceeding tests the connection and, when the action needs new bits, checks the
 * server version against limits read once from the Setup.KnownSqlVersions configuration section.
 * Proceeded then stores the form values back into the context. Non-fatal findings come back
 * through the message argument while Proceeding still returns true.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using ElviRa.Morpheus.Setup.Configuration;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup.Wizard
{
    public abstract class DatabaseInfoWizard : BaseWizard
    {
        private readonly string _type;
        protected readonly DatabaseInfoSetupContext _ctx;
        private readonly string _helpImage;

        protected DatabaseInfoWizard(FormInfo forminfo, string type, DatabaseInfoSetupContext context, string helpImage)
            : base(forminfo)
        {
            _ctx = context;
            _type = type;
            _helpImage = helpImage;
        }

        /// <summary>
        /// Casts the base class's window, so it is only valid for forms built by CreateForm.
        /// </summary>
        protected DatabaseInfoForm Form
        {
            get { return (DatabaseInfoForm)_window; }
        }

        /// <summary>
        /// Each subclass returns the section of the shared context it edits; ActivateForm and
        /// Proceeded both go through it.
        /// </summary>
        protected abstract DatabaseInfoContext DatabaseInfo { get; }

        protected override BaseForm CreateForm()
        {
            return new DatabaseInfoForm(_forminfo)
            {
                Prompt = string.Format("{0} database server", _type),
                HelpImageResourceName = _helpImage
            };
        }

        protected override void ActivateForm()
        {
            Form.DbServer = DatabaseInfo.DbServer;
            // Setting the user also sets the Windows Authentication box, so an empty stored user
            // shows the page with Windows Authentication selected.
            Form.DbUser = DatabaseInfo.DbUser;
            Form.DbPassword = DatabaseInfo.DbPassword;
            // Only the Install action leaves the server editable; every other action keeps the
            // server already recorded.
            Form.ServerIsLocked = (_ctx.Action != SetupAction.Install);
        }

        public override bool Proceeding(out string message)
        {
            try
            {
                // The outer try/finally restores the default cursor on every return path,
                // including the early failures below.
                Form.Cursor = Cursors.WaitCursor;
                try
                {
                    // Any exception from the test becomes the returned message and a false result
                    // instead of propagating.
                    Database.TestConnection(Form.DbServer, Form.DbUser, Form.DbPassword, true);
                    message = null;
                }
                catch (Exception e)
                {
                    message = string.Format("Cannot connect to database:\n{0}", e.Message);
                    return false;
                }

                // Server version checks only run when the action needs new bits; otherwise a
                // successful connection is enough.
                if (_ctx.ActionRequiresNewBits)
                {
                    var warnings = new List<string>();

                    IDictionary<string, object> sv;
                    try
                    {
                        using (var conn = Database.GetConnection(Form.DbServer, Form.DbUser, Form.DbPassword))
                        {
                            sv = Database.GetServerInfo(conn);
                        }
                    }
                    catch (Exception e)
                    {
                        message = string.Format("Unable to retrieve server information:\n{0}", e.Message);
                        return false;
                    }

                    if (!Verify(CheckServerVersion, sv, out message, warnings))
                    {
                        return false;
                    }

                    if (warnings.Count > 0)
                    {
                        // Warnings are joined one per line into message while the result stays
                        // true, so the caller gets both a pass and text to show.
                        message = string.Join("\n", warnings.ToArray());
                    }
                }

                return true;
            }
            finally
            {
                Form.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Adapts a check of the fn shape: on failure the check's message is passed straight out,
        /// and on success a non-null message is added to warnings as well.
        /// </summary>
        private static bool Verify(fn condition, IDictionary<string, object> info, out string message,
                                   ICollection<string> warnings)
        {
            if (!condition(info, out message))
            {
                return false;
            }
            if (message != null)
            {
                warnings.Add(message);
            }
            return true;
        }

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", MessageId = "ElviRa.Migrator.Setup.Utility.DatabaseInfoContext.SetDatabaseInfo(System.String,System.String,System.String)", Justification = "This method uses other methods that are set at runtime, and calls would not be satisfied in VS2005")]
        public override void Proceeded()
        {
            // Reads through the same getters used for the connection test, so with Windows
            // Authentication checked the saved user and password are empty strings.
            DatabaseInfo.SetDatabaseInfo(Form.DbServer, Form.DbUser, Form.DbPassword);
        }

        private delegate bool fn(IDictionary<string, object> info, out string message);

        private static SupportedVersions _supportedSqlServer;

        public static SupportedVersions SupportedSqlServer
        {
            // Loaded on first access and cached in a static field shared by every wizard instance;
            // the section is read again only while the field is still null.
            get { return _supportedSqlServer ?? (_supportedSqlServer = (SupportedVersions)ConfigurationManager.GetSection("Setup.KnownSqlVersions")); }
        }

        /// <summary>
        /// Below Min fails, and below WarnBelow warns. Above Max warns and returns at once,
        /// skipping the known-version table. Otherwise a known version's ErrorText fails and its
        /// WarningText warns. A later warning overwrites an earlier one, so with Min 10.0,
        /// WarnBelow 11.0 and Max 15.0, version 16.0.1 returns true with only the above-Max text.
        /// </summary>
        public static bool CheckServerVersion(IDictionary<string, object> serverinfo, out string message)
        {
            message = null;
            if (serverinfo.ContainsKey("ProductVersion"))
            {
                var verString = (string)serverinfo["ProductVersion"];
                // Parsing throws if ProductVersion is not a dotted version string such as
                // 15.0.2000.5.
                var ver = new Version(verString);
                if (ver < SupportedSqlServer.Min.Version)
                {
                    message = string.Format("This application requires {0} or greater.", SupportedSqlServer.Min.DisplayText);
                    return false;
                }
                if ((SupportedSqlServer.WarnBelow != null) && ver < SupportedSqlServer.WarnBelow.Version)
                {
                    message = string.Format("This application is not supported below {0}.", SupportedSqlServer.WarnBelow.DisplayText);
                }
                if (ver > SupportedSqlServer.Max.Version)
                {
                    message = string.Format("This application is not supported above {0}.", SupportedSqlServer.Max.DisplayText);
                    return true;
                }
                var knownSqlVersion = SupportedSqlServer.GetVersion(ver);
                if (knownSqlVersion != null)
                {
                    if (knownSqlVersion.ErrorText != null)
                    {
                        message = knownSqlVersion.ErrorText;
                        return false;
                    }
                    if (knownSqlVersion.WarningText != null)
                    {
                        message = knownSqlVersion.WarningText;
                    }
                }
            }
            else
            {
                // A missing version is only a warning: the method still returns true.
                message = "Unable to determine SQL Server's version.";
            }
            return true;
        }
    }

    public class EnterpriseDatabaseInfoWizard : DatabaseInfoWizard
    {
        public EnterpriseDatabaseInfoWizard(FormInfo forminfo, DatabaseInfoSetupContext setupContext)
            : base(forminfo, "Agility runtime", setupContext, "etl-and-v1")
        {
        }

        protected override DatabaseInfoContext DatabaseInfo
        {
            get { return _ctx.Enterprise; }
        }
    }

    public class DatamartDatabaseInfoWizard : DatabaseInfoWizard
    {
        public DatamartDatabaseInfoWizard(FormInfo forminfo, DatabaseInfoSetupContext setupContext)
            : base(forminfo, "Data Mart", setupContext, "etl-and-datamart")
        {
        }

        protected override DatabaseInfoContext DatabaseInfo
        {
            get { return _ctx.Datamart; }
        }
    }

    public class AnalyticsDatabaseInfoWizard : DatabaseInfoWizard
    {
        public AnalyticsDatabaseInfoWizard(FormInfo forminfo, DatabaseInfoSetupContext setupContext)
            : base(forminfo, "Analytics metadata", setupContext, "etl-and-analytics")
        {
        }

        protected override DatabaseInfoContext DatabaseInfo
        {
            get { return _ctx.Analytics; }
        }

        protected override void ActivateForm()
        {
            base.ActivateForm();
            if (_ctx.IsAddingAnalytics)
            {
                // When analytics is being added, the server stays editable even though the action
                // is not Install.
                Form.ServerIsLocked = false;
            }
        }

        /// <summary>
        /// Unlike the other two pages, which keep the base PreActivate, this page ties its result
        /// to the context's IntegrateAnalytics flag.
        /// </summary>
        public override bool PreActivate()
        {
            return _ctx.IntegrateAnalytics;
        }
    }
}
