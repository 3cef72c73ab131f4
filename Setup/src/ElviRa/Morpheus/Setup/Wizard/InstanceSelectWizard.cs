/*
 * Wizard step that lets the user pick one of several installed instances. The choice is
 * preselected from InstanceSelectContext.Instance and written back there.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace ElviRa.Morpheus.Setup.Wizard
{
	public class InstanceSelectWizard : BaseWizard
	{
		private readonly InstanceSelectContext _ctx;

		public InstanceSelectWizard(FormInfo forminfo, InstanceSelectContext ctx) : base(forminfo)
		{
			_ctx = ctx;
		}
		protected SelectListForm Form
		{
			get { return (SelectListForm)_window; }
		}

		public override bool PreActivate()
		{
			// The step is shown only when the action needs the existing installation and more than
			// one instance is installed.
			return _ctx.ActionRequiresOldBits && _ctx.InstalledInstances.Count() > 1;
		}

		protected override BaseForm CreateForm()
		{
			SelectListForm form = new SelectListForm(_forminfo)
			{
				HeaderText = "Select from these installed instances:"
			};
			form.Items.AddRange(_ctx.InstalledInstances.ToArray());

			return form;
		}

		protected override void ActivateForm()
		{
			Form.SelectedItem = _ctx.Instance;
		}

		public override bool Proceeding(out string message)
		{
			if (Form.SelectedItem == null)
			{
				message = "Please choose an installed instance.";
				return false;
			}

			message = null;
			return true;
		}

		public override void Proceeded()
		{
			// The cast holds because the list is filled from InstalledInstances and Proceeding has
			// already rejected an empty selection.
			_ctx.Instance = (Instance)Form.SelectedItem;
		}
	}
}
