/*
 * Wizard step that asks during uninstall whether the Datamart database should be deleted. It reads
 * the choice from DeleteDatabaseContext.DeleteDatabase and writes it back there.
 */
using System;
using System.Windows.Forms;

namespace ElviRa.Morpheus.Setup.Wizard
{
	public class DeleteDatabaseWizard : BaseWizard
	{
		private readonly DeleteDatabaseContext _ctx;

		public DeleteDatabaseWizard(FormInfo forminfo, DeleteDatabaseContext ctx) : base(forminfo)
		{
			_ctx = ctx;
		}

		private CheckBoxForm Form { get { return (CheckBoxForm) _window; } }

		public override bool PreActivate()
		{
			// The step is shown only for uninstall and only when the Datamart permissions allow
			// creating databases; otherwise the sequence skips it.
			return _ctx.Action == SetupAction.Uninstall && new DatabaseRuntimeInfo(_ctx.Datamart).Permissions.CanCreateDatabase;
		}

		protected override BaseForm CreateForm()
		{
			return new CheckBoxForm(_forminfo)
			{
				HeaderText = "Should the Datamart database be preserved or deleted?",
				ExplanatoryText = "Delete the Datamart database and all reporting data."
			};
		}

		protected override void ActivateForm()
		{
			Form.Value = (_ctx.DeleteDatabase);
		}

		public override void Proceeded()
		{
			// The checkbox value is copied back only when the user moves on.
			_ctx.DeleteDatabase = Form.Value;
		}
	}
}
