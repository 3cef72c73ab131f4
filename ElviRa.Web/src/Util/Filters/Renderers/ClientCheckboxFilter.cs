/*
 * A checkbox filter that exposes its configuration's board-refresh flag and apply callback through
 * the client-filter interfaces. It hides its applied-filter entry whenever the checkbox is not
 * visible.
 */
using System.Web.UI.WebControls;
using static ElviRa.QueryFilter;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Renderers;

namespace ElviRa.Web.Util.Filters.Renderers
{
    public class ClientCheckboxFilter : Checkbox, IClientControlFilterRenderer, IClientDirectSelectionFilter
    {
        /// <summary>
        /// The same object goes to the base class, and it is kept here with its derived type so the
        /// two extra settings can be read.
        /// </summary>
        private readonly CheckBoxFilterConfiguration.Configuration _configuration;

        public ClientCheckboxFilter(IFilterMeta filterMeta, CheckBoxFilterConfiguration.Configuration configuration) : base(filterMeta, configuration)
        {
            _configuration = configuration;
        }

        public bool ShouldNotRefreshBoardOnApplyFilter => _configuration.ShouldNotRefreshBoardOnApplyFilter;
        public string CallbackFunctionOnApplyFilter => _configuration.CallbackFunctionOnApplyFilter;

        public override bool HideAppliedFilter => !Visible;
    }
}
