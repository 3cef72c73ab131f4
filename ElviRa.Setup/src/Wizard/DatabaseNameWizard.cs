/*
 * Two setup wizard pages share a setup context. One chooses the database for a new install,
 * checking the name, optional credentials and server permissions before storing the choice. The
 * other asks during uninstall whether to delete the database. Both override the same hooks:
 * PreActivate decides whether the page appears, CreateForm builds the form, ActivateForm loads it
 * from the context, and Proceeded writes the form's values back.
 */
using System;
using System.Web;

using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Wizard
{
    public class DatabaseNameWizard : BaseWizard
    {
        private readonly ISetupContext _ctx;
	
	    public DatabaseNameWizard(FormInfo forminfo, ISetupContext ctx) : base(forminfo)
	    {
	        _ctx = ctx;
	    }

	    private DatabaseNameForm Form
	    {
            get { return (DatabaseNameForm)_window; }
	    }

		/// <summary>
		/// Shown only when the context is performing an install.
		/// </summary>
		public override bool PreActivate()
		{
            return _ctx.DoInstall;
		}

		protected override BaseForm CreateForm()
		{
		    return new DatabaseNameForm(_forminfo) 
                         {
                             HeaderText = "What database should the new instance use?", 
                             HelpImageResourceName = "db-only"
                         };
		}

		protected override void ActivateForm()
		{
            Form.Items.Clear();
            Form.Items.AddRange(_ctx.ExistingDatabases);
            Form.Value = _ctx.DbName;
            // Passing null asks for server-level permissions rather than those of a named
            // database, and this decides whether the form may offer creating one.
            Form.CanCreateDatabase = Database.GetPermissions(null, _ctx.Connection).CanCreateDatabase;
        }

		/// <summary>
		/// Checks run in a fixed order and stop at the first failure. Example: choosing existing
		/// database Sales when no such database exists passes the name and system checks, then
		/// fails the not-found check.
		/// </summary>
		public override bool Proceeding(out string message)
		{
            string requestedDB = Form.Value;
			if (requestedDB == null)
            {
				message = "Please enter a database name.";
                return false;
            }
            // When the user supplies their own login, it must connect to the setup's database
            // server before any name checks run; the exception text is passed back in the message.
            if (Form.UseExistingUser)
            {
                try
                {
                    Database.TestConnection(GlobalSetupBase.DbServer, Form.Username, Form.Password, true);
                    message = null;
                }
                catch (Exception ex)
                {
                    message = String.Format("Cannot connect to database:\n{0}", ex.Message);
                    return false;
                }
            }

			if (GlobalBase.IsSystemDatabase(requestedDB))
			{
				message = string.Format("Setup cannot install into {0} system database.  Please pick another database or create a new one.", requestedDB);
				return false;
			}

            bool databaseExists = _ctx.DatabaseExists(requestedDB);
			if (Form.ValueIsNew && databaseExists)
			{
				message = String.Format("A database with the name {0} already exists.  Please enter a new database name.", requestedDB);
				return false;
			}

			if (!Form.ValueIsNew && !databaseExists)
			{
				message = string.Format("No database with the name {0} exists.  Please select a different database name.", requestedDB);
				return false;
			}

            // Only an existing database goes through the upgrade and permission checks; a new name
            // skips them.
            if (databaseExists)
            {
                if (!_ctx.CanUpgradeDatabase(requestedDB, out message))
                    return false;

                Database.Permissions permissions = Database.GetPermissions(requestedDB, _ctx.Connection);
                if (!permissions.CanExecuteDDL)
                {
                    message = String.Format("Your SQL Server permissions for {0} prevent you from changing database structure. Please select another database or specify different SQL Server credentials.", requestedDB);
                    return false;
                }

                // Missing ALTER permission does not stop the page: it returns true with the
                // warning text still set in message.
                if (!permissions.CanAlterDatabase)
                {
                    message = String.Format("Your SQL Server permissions for {0} prevent you from changing database options. Please ensure you database is configured correcly.", requestedDB);
                    return true;
                }
            }
			message = null;
			return true;
		}

		public override void Proceeded()
		{
		    // Credentials are written only when an existing login was chosen; otherwise earlier
		    // values in GlobalSetupBase stay as they were.
		    GlobalSetupBase.IsUseExistingUser = Form.UseExistingUser;
		    if (Form.UseExistingUser)
		    {
		        GlobalSetupBase.WebAppDbUser = Form.Username;
		        GlobalSetupBase.WebAppDbPassword = Form.Password;
		    }
            _ctx.DbName = Form.Value;
		}
    }

    public class DeleteDatabaseWizard : BaseWizard
	{
        private readonly ISetupContext _ctx;
	    
	    public DeleteDatabaseWizard(FormInfo forminfo, ISetupContext ctx) : base(forminfo)
	    {
	        _ctx = ctx;
	    }

	    private CheckBoxForm Form
	    {
            get { return (CheckBoxForm)_window; }
	    }

		/// <summary>
		/// Offered only during uninstall, and only when the context's permissions allow creating
		/// databases.
		/// </summary>
		public override bool PreActivate()
		{
			return _ctx.DoUninstall && _ctx.Permissions.CanCreateDatabase;
		}

		protected override BaseForm CreateForm()
		{
            return new CheckBoxForm(_forminfo)
			       	{
						HeaderText = "Should the database be preserved or deleted?",
						ExplanatoryText = "Delete the database and all data."
					};
		}

		protected override void ActivateForm()
		{
            // The checkbox is loaded from DeleteDatabase and written back to it in Proceeded.
            Form.Value = _ctx.DeleteDatabase;
		}

		public override void Proceeded()
		{
			_ctx.DeleteDatabase = Form.Value;
		}
	}
}
