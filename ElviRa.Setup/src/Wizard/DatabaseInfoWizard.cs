/*
 * Database step of the wizard. ActivateForm fills the form from the setup context, and Proceeded
 * writes the form's values back to the context. Proceeding shows a wait cursor and tests the
 * connection. For an install or upgrade, it also loads server information and runs the version,
 * mixed-mode and full-text checks in that order. A failed check stops the step with its message.
 * Checks that pass but report a message are collected as warnings, joined with newlines and
 * returned while still allowing the step to proceed. The finally block restores the cursor on
 * every return path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using ElviRa.Setup.Utility;

namespace ElviRa.Setup.Wizard
{
	public class DatabaseInfoWizard : BaseWizard
	{
		private readonly ISetupContext _ctx;

		public DatabaseInfoWizard(FormInfo forminfo, ISetupContext ctx) : base(forminfo)
		{
			_ctx = ctx;
		}

		protected DatabaseInfoForm Form
		{
			get { return (DatabaseInfoForm)_window; }
		}

		protected override BaseForm CreateForm()
		{
			return new DatabaseInfoForm(_forminfo) 
			{
                HelpImageResourceName = "setup-and-db"
            };
		}

		/// <summary>
		/// DbUser is set before DbPassword. Setting an empty user checks Windows authentication
		/// first, so the password box ends up disabled.
		/// </summary>
		protected override void ActivateForm()
		{
			Form.DbServer = _ctx.DbServer;
			Form.DbUser = _ctx.DbUser;
			Form.DbPassword = _ctx.DbPassword;
		}

		public override bool Proceeding(out string message)
		{
			try
			{
				Form.Cursor = Cursors.WaitCursor;

				try
				{
					// 1) Validate database connection
					Database.TestConnection(Form.DbServer, Form.DbUser, Form.DbPassword, true);
					message = null;
				}
				catch (Exception ex)
				{
					message = string.Format("Cannot connect to database:\n{0}", ex.Message);
					return false;
				}

				// 2) Check server version and other server prerequisites
				if (_ctx.DoInstall || _ctx.DoUpgrade)
				{
					var warnings = new List<string>();
					IDictionary serverinfo;

					try
					{
						using (var conn = Database.GetConnection(Form.DbServer, Form.DbUser, Form.DbPassword))
						{
							serverinfo = Database.GetServerInfo(conn);
						}
					}
					catch (Exception ex)
					{
						message = string.Format("Unable to retrieve server information:\n{0}", ex.Message);
						return false;
					}

					if (!Verify(GlobalBase.CheckServerVersion, serverinfo, out message, warnings))
					{
						return false;
					}
					if (!Verify(CheckMixedModeAuth, serverinfo, out message, warnings))
					{
						return false;
					}
					if (!Verify(CheckFulltextInstalled, serverinfo, out message, warnings))
					{
						return false;
					}

					// Leaves message null when no check produced a warning, which signals a clean
					// pass.
					if (warnings.Count > 0)
					{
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
        /// Runs one check under this contract: false blocks the step with the check's message,
        /// while true with a non-null message records that message as a warning.
        /// </summary>
        private static bool Verify(fn condition, IDictionary info, out string message, ICollection<string> warnings)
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

		/// <summary>
		/// Called after the step is accepted. With Windows authentication the user and password
		/// stored in the context are empty strings.
		/// </summary>
		public override void Proceeded()
		{
			_ctx.DbServer = Form.DbServer;
			_ctx.DbUser = Form.DbUser;
			_ctx.DbPassword = Form.DbPassword;
		}

		/// <summary>
		/// The mode is checked only when the form's credentials use trusted authentication. A
		/// missing key only produces a warning, while any non-zero value blocks the step.
		/// </summary>
		private bool CheckMixedModeAuth(IDictionary serverinfo, out string message)
		{
			message = null;

			if (Database.IsUsingTrustedAuth(Form.DbServer, Form.DbUser, Form.DbPassword))
			{
				if (!serverinfo.Contains("IsIntegratedSecurityOnly"))
				{
					message = "Unable to determine whether SQL Server is configured to use Mixed Authentication mode.";
				}
				else if ((int)serverinfo["IsIntegratedSecurityOnly"] != 0)
				{
					message = "Please configure SQL Server to use Mixed Authentication mode before proceeding.";
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// A missing key produces a warning; any value other than 1 blocks the step.
		/// </summary>
		private static bool CheckFulltextInstalled(IDictionary serverinfo, out string message)
		{
			message = null;

			if (!serverinfo.Contains("IsFulltextInstalled"))
			{
				message = "Unable to determine whether SQL Server Full-Text Search Service is installed.";
			}
			else if ((int)serverinfo["IsFulltextInstalled"] != 1)
			{
				message = "Please install SQL Server Full-Text Search Service before proceeding.";
				return false;
			}

			return true;
		}

        private delegate bool fn(IDictionary info, out string message);
    }
}
