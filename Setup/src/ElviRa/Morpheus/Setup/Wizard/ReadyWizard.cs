/*
 * Final confirmation step that shows a summary of what setup will do, built from ReadyContext when
 * the form is activated. The text depends on the action: uninstall, upgrade or repair, and install
 * for any other action. Analytics database lines are added only when analytics integration is on.
 */
using System.Windows.Forms;

namespace ElviRa.Morpheus.Setup.Wizard
{
	public class ReadyWizard : BaseWizard
	{
		private readonly ReadyContext _ctx;

		public ReadyWizard(FormInfo forminfo, ReadyContext ctx) : base(forminfo)
		{
			_ctx = ctx;
		}

		#region Implementation of IStep

		protected override BaseForm CreateForm()
		{
			return new TextPanelForm(_forminfo)
			{
				HeaderText = "Setup is ready to perform the following actions:",
			   	HelpImageResourceName = "etl-only"
			};
		}

		protected override void ActivateForm()
		{
			((TextPanelForm)_window).BodyText = GetConfirmText();
		}

		private string GetConfirmText()
		{
			switch (_ctx.Action)
			{
				case SetupAction.Uninstall: 
					return GetUninstallConfirmText();
				case SetupAction.Upgrade: 
					return GetUpgradeConfirmText();
				default: 
					return GetInstallConfirmText();
			}
		}

		private string GetUninstallConfirmText()
		{
			// The old release is placeholder {4} and the delete-or-preserve word is {5}; both are
			// appended after the other arguments.
			return string.Format(
				"Instance {0} (release {4}) will be uninstalled:\r\n \r\n - Physical folder {1} will be deleted.\r\n \r\n - Database {2} on server {3} will be {5}."
				, _ctx.Instance.Name, _ctx.InstanceDir, _ctx.Datamart.DbName, _ctx.Datamart.DbServer, _ctx.OldAppVersion, _ctx.DeleteDatabase ? "deleted" : "preserved");
		}

		private string GetUpgradeConfirmText()
		{
			string upgradeText;

			// A strictly newer release counts as an upgrade. An equal or older release is reported
			// as a repair that leaves everything in place.
			if (_ctx.OldAppVersion < _ctx.NewAppVersion)
			{
				upgradeText = string.Format(
					"Instance {0} will be upgraded from {1} to {2}:\r\n \r\n - Physical folder {3} will remain.\r\n \r\n - Database {4} on server {5} will be upgraded."
					, _ctx.Instance.Name, _ctx.OldAppVersion, _ctx.NewAppVersion, _ctx.InstanceDir, _ctx.Datamart.DbName, _ctx.Datamart.DbServer);

				if (_ctx.IntegrateAnalytics)
				{
					upgradeText += string.Format(
						"\r\n - Database {0} on server {1} will be upgraded.", _ctx.Analytics.DbName, _ctx.Analytics.DbServer);
				}
			}
			else
			{
				upgradeText = string.Format(
					"Instance {0} will be repaired:\r\n \r\n - Physical folder {1} will remain.\r\n \r\n - Database {2} on server {3} will remain."
					, _ctx.Instance.Name, _ctx.InstanceDir, _ctx.Datamart.DbName, _ctx.Datamart.DbServer);

				if (_ctx.IntegrateAnalytics)
				{
					upgradeText += string.Format(
						"\r\n - Database {0} on server {1} will remain.", _ctx.Analytics.DbName, _ctx.Analytics.DbServer);
				}
			}

			return upgradeText;
		}

		private string GetInstallConfirmText()
		{
			// Database existence is queried each time the page is activated, so "upgraded" versus
			// "created" reflects the server at that moment. The folder is "used" when the user
			// picked it and "created" otherwise.
			string confirmText = string.Format("Instance {0} will be installed:\r\n \r\n - Physical folder {1} will be {5}." +
											   "\r\n \r\n - Database {2} on server {3} will be {4}."
											   , _ctx.Instance.Name, _ctx.InstanceDir, _ctx.Datamart.DbName, _ctx.Datamart.DbServer
											   ,new DatabaseRuntimeInfo(_ctx.Datamart).DatabaseExists() ? "upgraded" : "created"
											   ,_ctx.InstanceDirUserDefined ? "used" : "created");

			// The analytics database gets the same existence check against its own server.
			if (_ctx.IntegrateAnalytics)
			{
				confirmText += string.Format("\r\n - Database {0} on server {1} will be {2}."
					, _ctx.Analytics.DbName, _ctx.Analytics.DbServer
					, new DatabaseRuntimeInfo(_ctx.Analytics).DatabaseExists() ? "upgraded" : "created");
			}

			return confirmText;
		}

		#endregion
	}
}
