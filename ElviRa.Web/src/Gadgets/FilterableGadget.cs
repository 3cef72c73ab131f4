/*
 * Wraps another gadget, named by the FilteredGadgetPath setting, and renders it beneath a
 * FilterGadget bound to it. InternalConfigure must run first: it builds the wrapped gadget's
 * parameters from this gadget's own and resolves the wrapped gadget from them. CreateHeader and
 * InternalTopLevelElement both read that gadget, so calling them before configuration finds it
 * unset. If resolution yields an ExceptionGadget, it is shown alone with no filter.
 */
using System.Web;
using ElviRa.Web.Controls;
using ElviRa.Web.Filters;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Gadgets {
    [Settings(typeof(FilterableSettings))]
    public class FilterableGadget : BaseGadget {
        private readonly IFilterMeta _filterMeta;
        private Gadget _filteredGadget;
        private GadgetParameters _filteredGadgetParms;

        public FilterableGadget(IFilterMeta filterMeta) {
            _filterMeta = filterMeta;
        }

        protected override void InternalConfigure() {
            base.InternalConfigure();
            var settings = Settings as IFilterableSettings;
            _filteredGadgetParms = new GadgetParameters { ["gadget"] = settings.FilteredGadgetPath };
            foreach (var key in Parameters.Keys) {
                var k = key.ToString();
                // Skipping "gadget" keeps the path set above from being overwritten; Settings and
                // id are not passed to the wrapped gadget.
                if (k != "gadget" && k != "Settings" && k != "id")
                    _filteredGadgetParms[key] = Parameters[key];
            }

            _filteredGadget = _filteredGadgetParms.Gadget;
        }

        protected override IRenderable CreateHeader() {
            // The header is the wrapped gadget's title bar after PubModifyTitle runs on it; the
            // cast throws if the wrapped gadget is not a BaseGadget.
            var title = ((BaseGadget) _filteredGadget).TitleBar;
            ((BaseGadget) _filteredGadget).PubModifyTitle(title);
            return title;
        }

        internal override IRenderable InternalTopLevelElement {
            get {

                // make sure it's synced for this gadget and all future gadgets
                RegisterSync("GadgetSync");
                AnnounceSync("GadgetSync");

                if (_filteredGadget is ExceptionGadget)
                    return _filteredGadget;

                var filterParams = new GadgetParameters {
                    ["FromGrid"] = true,
                    ["FilterMetaContext"] = _filterMeta.Context,
                    ["GadgetId"] = _filteredGadget.ID
                };

                // The filter is built from the wrapped gadget's settings and receives its ID,
                // tying the filter to that gadget.
                var filter = Gadget.Create(typeof(FilterGadget), _filteredGadgetParms.Settings, filterParams);

                return new V1Div("filterable-gadget")
                {
                    filter,
                    _filteredGadget
                };
            }
        }
    }
}
