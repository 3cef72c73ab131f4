/*
 * A placeholder filter item with no resolver or renderer. Both GetControl overloads build a
 * control whose label and input are empty containers, so it takes a slot in the filter layout
 * without holding any value. It never reports a change, resetting does nothing, and its name is
 * the fixed string "Spacer".
 */
using ElviRa.Web.Filters.Renderers;

namespace ElviRa.Web.Filters.Items
{
    public class NoOpItem : IFilterItem
    {
        #region IFilterItem Members

        public IFilterControl GetControl(IScriptSite scriptsite)
        {
            return new FilterControl
            {
                Label = new Controls.V1Container(),
                Input = new Controls.V1Container()
            };
        }

        public IFilterControl GetControl(IScriptSite scriptsite, string changecode)
        {
            return new FilterControl
            {
                Label = new Controls.V1Container(),
                Input = new Controls.V1Container()
            };
        }

        public bool HasChanged()
        {
            return false;
        }

        public void ResetValue()
        { }

        public bool HasAction
        {
            get { return false; }
        }

        public string Name
        {
            get { return "Spacer"; }
        }

        public bool IsCheckbox
        {
            get { return false; }
        }

        public string ResolverName
        {
            get { return null; }
        }

        public string AttributeToken
        {
            get { return null; }
        }

        /// <summary>
        /// The three settable properties are plain auto-properties with no logic behind them.
        /// </summary>
        public bool AllowMultipleRenderersForSameResovler { get; set; }

        public bool ShouldNotRefreshBoardOnApplyFilter { get; set; }

        public string CallbackFunctionOnApplyFilter { get; set; }

        #endregion
    }
}
