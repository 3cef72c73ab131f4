/*
 * Renders a filter panel for a grid or board gadget and reads its filter and query settings from
 * whichever of the two settings shapes the gadget was given. The panel controls are built once
 * during configuration and get the standard attributes at render time. The JSON payload comes from
 * a second FilterPanel built from the same settings and parameters.
 */
using System.Web.UI.WebControls;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;
using ElviRa.Web.DomValidators;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets
{
    [Settings(typeof(GridSettings))]
    public class FilterGadget : Gadget
    {
        protected V1ControlRenderer _filterPanel;

        protected  IFilterSettings FilterSettings
        {
            // Settings that are neither IGridSettings nor IBoardGadgetBaseSettings make the cast
            // throw InvalidCastException, and QuerySettings chooses the same way.
            get { return this.Settings is IGridSettings ? ((IGridSettings) this.Settings).NewFilter : 
                                                         ((IBoardGadgetBaseSettings) this.Settings).NewFilter; }
        }


        protected override void InternalConfigure()
        {
            base.InternalConfigure();
            // TopLevelElement returns the panel built here, so configuration has to run before
            // rendering.
            BuildPanelControls();
        }

        protected virtual void BuildPanelControls()
        {
            // The pending filter, gadget id and gadget name come from the request parameters, and
            // each cast to string throws if that parameter holds another type.
            _filterPanel =  new FilterPanel(FilterSettings, 
                                            QuerySettings, 
                                            (string) Parameters["PendingMyFilter"], 
                                            ID, 
                                            (string) Parameters["GadgetId"], 
                                            (string) Parameters["gadget"]).BuildControls();
        }

        protected IQuerySettings QuerySettings
        {
            get { return this.Settings is IGridSettings ? ((IGridSettings) this.Settings).Query :
                                                          ((IBoardGadgetBaseSettings) this.Settings).Query; }
        }

        protected override ICompositeRenderable TopLevelElement
        {
            get
            {
                Parameters["GadgetType"] = GadgetType;
                SetParameters();
                AddStandardAttributes(_filterPanel);
                return _filterPanel;
            }
        }

        protected override object JsonObject
        {
            // Built with the same arguments as BuildPanelControls, so the initial data matches the
            // settings of the rendered panel.
            get { return new FilterPanel(FilterSettings,
                                         QuerySettings,
                                         (string) Parameters["PendingMyFilter"],
                                         ID,
                                         (string) Parameters["GadgetId"],
                                         (string) Parameters["gadget"]).GetInitialData(); }
        }
    }
}
