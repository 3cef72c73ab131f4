using ElviRa.Web.Controls;

namespace ElviRa.Web.Gadgets
{
    /// <summary>
    /// A V1 Next gadget that visualize an Asset View detail with all attributes
    /// </summary>
    internal class ViewDetailGadget : BaseAssetDetailGadget
    {
        /// <summary>
        /// View mode with the change-comment row suppressed, unlike the edit gadget.
        /// </summary>
        protected override ControlMode Mode
        {
            get { return ControlMode.View; }
        }

        /// <summary>
        /// An constructor that sets the detail control with ControlMode.View
        /// </summary>
        /// <param name="owner">The V1 Gadget ownder - BaseAssetDetailGadget</param>
        public ViewDetailGadget(Gadget owner) : base(owner) { }

        /// <summary>
        /// Change comment is added to the grid as table row. For ViewDetailGadget this method should be skipped. 
        /// </summary>
        protected override void AppendChangeComment(Controls.GridTable table) {}

        /// <summary>
        /// For ViewDetailGadget Edit link is cheked if can be shown
        /// </summary>
        /// <returns>True is asset is not deleted and not read-only</returns>
        public override bool DisplayEditLink() {
            // The edit link is hidden for read-only and for deleted assets.
            return !(Helper.IsAssetReadOnly(Asset) || Helper.IsAssetDeleted(Asset));
        }
    }
}
