using ElviRa.Web.Controls;

namespace ElviRa.Web.Gadgets
{
	/// <summary>
	/// <see cref="DetailGadget"/> that renders display value for those attributes of an asset that are displayable in
	/// a <see cref="DisplayDetailControl">not editable mode</see>.
	/// </summary>
	internal class QuickViewDetailGadget : BaseAssetDetailGadget
	{
		/// <summary>
		/// View mode without title bar or change-comment row, for compact quick-view display.
		/// </summary>
		protected override ControlMode Mode
		{
			get { return ControlMode.View; }
		}

		public QuickViewDetailGadget(Gadget owner) : base(owner)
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
