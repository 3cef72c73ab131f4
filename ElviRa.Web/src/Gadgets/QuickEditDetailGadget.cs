using ElviRa.Web.Controls;

namespace ElviRa.Web.Gadgets
{
	/// <summary>
	/// <see cref="DetailGadget"/> that renders display value for those attributes of an asset that are displayable in
	/// an <see cref="EditDetailControl">editable mode</see>.
	/// </summary>
	internal class QuickEditDetailGadget : BaseAssetDetailGadget
	{
		/// <summary>
		/// Edit mode without title bar or change-comment row, for compact quick-edit display.
		/// </summary>
		protected override ControlMode Mode
		{
			get { return ControlMode.Edit; }
		}

		public QuickEditDetailGadget(Gadget owner) : base(owner)
		{
		}

		protected override void AppendChangeComment(Controls.GridTable table)
		{
		}

		public override bool DefaultTitleBarVisible
		{
			get { return false; }
		}

	}
}
