using ElviRa.Web.Controls;

namespace ElviRa.Web.Gadgets
{
    /// <summary>
    /// A V1 Next gadget that visualize an Asset detail with only editable attributes
    /// </summary>
    internal class EditDetailGadget : BaseAssetDetailGadget
    {
        /// <summary>
        /// An constructor that sets the detail control with ControlMode.Edit
        /// </summary>
        /// <param name="owner">The V1 Gadget ownder - BaseAssetDetailGadget</param>
        public EditDetailGadget(Gadget owner) : base(owner) { }

        /// <summary>
        /// Fixes this gadget to edit mode; the base class uses Mode to choose the controls.
        /// </summary>
        protected override ControlMode Mode
        {
            get { return ControlMode.Edit; }
        }
    }
}
