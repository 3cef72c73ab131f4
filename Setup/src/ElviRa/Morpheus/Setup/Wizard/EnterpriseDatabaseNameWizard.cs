/*
 * Wizard step that chooses the Agility runtime database, optionally with an existing web
 * application login. CanProceed first validates the connection route and then, for an existing
 * database, checks its product and release. Proceeded writes the login choice into the context
 * before the base class stores the rest.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using ElviRa.Morpheus.Setup.Install;
using ElviRa.Morpheus.Setup.Utility;

namespace ElviRa.Morpheus.Setup.Wizard
{
	public class EnterpriseDatabaseNameWizard : DatabaseNameWizard
	{
		public EnterpriseDatabaseNameWizard(FormInfo forminfo, DatabaseNameContext context) : base(forminfo, context)
		{
		}

		protected override BaseForm CreateForm()
		{
			return new DatabaseSelectForm(_forminfo)
			{
				HeaderText = "Agility runtime database",
				HelpImageResourceName = "etl-and-v1"
			};
		}

		protected override DatabaseInfoContext DatabaseInfo
		{
			get { return _ctx.Enterprise; }
		}

		protected override void ActivateForm()
		{
			base.ActivateForm();

			// Restores the checkbox and the saved web application credentials from the context
			// after the base activation has run.
			Form.SetUseExistingUser(_ctx.UseExistingUser, _ctx.Enterprise.WebAppDbParameters);
		}

		private DatabaseSelectForm Form { get { return (DatabaseSelectForm) _window; } }

		protected override bool CanProceed(string databaseName, bool exists, out String message)
		{
			if (Form.UseExistingUser)
			{
				// Any failure to connect with the entered login, whatever the exception type,
				// becomes the message and blocks the step.
				try
				{
					Database.TestConnection(_ctx.Enterprise.DbServer, Form.Username, Form.Password, true);
					message = null;
				}
				catch (Exception e)
				{
					message = string.Format("Cannot connect to database:\n{0}", e.Message);
					return false;
				}
			}
			else if (!MixedModeAuthEnabled(_ctx.Enterprise.DbServer, _ctx.Enterprise.DbUser, _ctx.Enterprise.DbPassword, out message))
			{
				return false;
			}

			if (exists)
			{
				Database.DatabaseProductVersion productVersion;
				
				// The product is stored in the context before validation, so it holds the value
				// read even when the checks below reject the database.
				using (IDisposable connection = _runtimeInfo.GetNewConnection())
				{
					productVersion = Database.GetDatabaseProductVersion(databaseName, connection);
					_ctx.Enterprise.Product = productVersion;
				}

				// This check runs first so that the edition and release checks below only see a
				// database with both a product name and a version.
				if (IsInvalidDatabase(productVersion))
				{
					message = string.Format("{0} is not a valid Agility database.  Please pick another database.", databaseName);
					return false;
				}

				if (IsInvalidProductVersion(productVersion))
				{
					message = string.Format("{0} is not the database of a compatible edition of Agility.  Please pick another database.",
					                        databaseName);
					return false;
				}

				// Release compatibility requires the major and minor parts to match the version
				// being installed.
				if (!_ctx.NewAppVersion.HasSameMajorMinorAs(productVersion.Version))
				{
					message = string.Format("The Agility run-time database {0} (Release {1}) is not compatible with Agility Data Mart ETL Release {2}.  Please pick another database.",
					                        databaseName, productVersion.Version, _ctx.NewAppVersion);
					return false;
				}
			}
			message = null;

			return true;
		}

		private bool IsInvalidDatabase(Database.DatabaseProductVersion productVersion)
		{
			return string.IsNullOrEmpty(productVersion.Product) || productVersion.Version == null;
		}

		private static bool IsInvalidProductVersion(Database.DatabaseProductVersion productVersion)
		{
			return productVersion.Product != Constants.Enterprise && productVersion.Product != Constants.Ultimate;
		}

		public override void Proceeded()
		{
			// Credentials are copied only when the existing-user option is checked; otherwise the
			// context keeps its previous web application login.
			_ctx.UseExistingUser = Form.UseExistingUser;

			if (Form.UseExistingUser)
			{
				_ctx.Enterprise.WebAppDbParameters.WebAppDbUser = Form.Username;
				_ctx.Enterprise.WebAppDbParameters.WebAppDbPassword = Form.Password;
			}
			
			base.Proceeded();
		}
	}
}
