/*
 * Renders a single capacity cell for a team, member and timebox. When the resolver permits
 * updates, it builds a textbox wired to the page's updater and client script; otherwise it shows a
 * read-only number. The editable textbox is tied to the capacity asset's token. If the plan has no
 * capacity asset yet, extra attributes and four hidden inputs describe a new Capacity to create,
 * linked to timebox, team, member and scope.
 */
using ElviRa.Domain.CapacityPlanning;
using ElviRa.Localization;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;
using ElviRa.Web.DomValidators;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets {
    public class CapacityRenderer {

        private readonly CapacityPlan _plan;
        private readonly ICapacityUpdatabilityResolver _updatabilityResolver;
        private readonly IUpdaterSite _updaterSite;
        private readonly Oid _scopeOid;
        private readonly ILocalizerResolver _localizerResolver;
        private readonly IScriptSite _scriptSite;

        public CapacityRenderer(Oid scopeOid, CapacityPlan plan, ICapacityUpdatabilityResolver updatabilityResolver, IUpdaterSite updaterSite, ILocalizerResolver localizerResolver, IScriptSite scriptSite) {
            _scopeOid = scopeOid;
            _plan = plan;
            _updatabilityResolver = updatabilityResolver;
            _updaterSite = updaterSite;
            _localizerResolver = localizerResolver;
            _scriptSite = scriptSite;
        }

        public IRenderable RenderCapacity(CapacityTeam team, CapacityMember member, CapacityTimebox timebox) {
            // Null means no capacity value is recorded; both branches show it as blank rather than
            // zero.
            var capacity = _plan.GetCapacityFor(team, member, timebox);

            var container = new V1Container();

            if(_updatabilityResolver.MayUpdateCapacityFor(team, member, timebox) ) {
                var actualControl = new V1TextBox("text number") {
                                                                     Value = capacity == null ? string.Empty : new AssetFormatter().FormatNumeric(capacity.Value)
                                                                 };



                _updaterSite.RegisterUpdater(actualControl.ID, "Capacity.Value");
                // Runs on document ready and passes the textbox together with the member, team and
                // timebox tokens to the client-side entry point.
                _scriptSite.RegisterScript(
                    "$(function() { V1Next.entryPoints.CapacityPlanning.initializeCapacityPlanningTextbox($id('" 
                        + actualControl.ID + "'), '" 
                        + member.Id.Token + "', '"
                        + team.Id.Token + "', '"
                        + timebox.Id.Token + "'); });");

                // A null oid means no Capacity asset exists yet for this combination. Its token is
                // still written to _v1_asset, and the branch below adds the new-asset data.
                var capacityOid = _plan.GetCapacityOidFor(team, member, timebox);
                actualControl.Attributes.Add("_v1_asset", capacityOid.Token);
                container.AddControl(actualControl);
                // The validator sets only a minimum of 0, with the localized invalid-number
                // message; no upper bound is given.
                container.AddControl(new RangeDomValidator(_scriptSite) { MinimumValue = "0", ErrorMessage = _localizerResolver.Resolve("FormatError'InvalidNumber"), ControlToValidate = actualControl.ID });

                if(capacityOid.IsNull) {
                    // The key groups the textbox and its hidden inputs into one pending asset,
                    // e.g. tokens T, M and B give "(T,M,B)". Because all three ids are included,
                    // two new cells in one grid never share a key.
                    var newKey = "(" + team.Id.Token + "," + member.Id.Token + "," + timebox.Id.Token + ")";
                    actualControl.Attributes.Add("_v1_updater_new_key", newKey);
                    actualControl.Attributes.Add("_v1_updater_new_type", "Capacity");
                    // Lists the four relation attributes whose hidden inputs are added just below.
                    actualControl.Attributes.Add("_v1_hookto", "Capacity.Timebox,Capacity.Team,Capacity.Member,Capacity.Scope");

                    container.AddControl(CreateHiddenInput(newKey, "Capacity", timebox.Id, "Capacity.Timebox"));
                    container.AddControl(CreateHiddenInput(newKey, "Capacity", team.Id, "Capacity.Team"));
                    container.AddControl(CreateHiddenInput(newKey, "Capacity", member.Id, "Capacity.Member"));
                    container.AddControl(CreateHiddenInput(newKey, "Capacity", _scopeOid, "Capacity.Scope"));
                }
            }
            else {
                // Read-only cells use a fixed two-decimal format, e.g. 7.5 shows as "7.50", rather
                // than the AssetFormatter used for the editable textbox.
                container.AddControl((capacity == null) ? "&nbsp;" : capacity.Value.ToString("0.00"));
            }

            return container;
        }

        /// <summary>
        /// Builds a hidden input that supplies one relation of the pending new asset. Its value and
        /// default are the related oid's token, while _v1_asset and originalvalue are the null
        /// oid's token. It is registered with the updater under the given attribute token.
        /// </summary>
        private IRenderable CreateHiddenInput(string newKey, string newType, Oid oid, string attributeDefinitionToken) {
            var input = new V1Hidden { Value = oid.Token };
            input.Attributes.Add("_v1_updater_new_key", newKey);
            input.Attributes.Add("_v1_updater_new_type", newType);
            input.Attributes.Add("_v1_asset", Oid.Null.Token);
            input.Attributes.Add("originalvalue", Oid.Null.Token);
            input.Attributes.Add("_v1_dt", "Hidden");//data type
            input.Attributes.Add("_v1_default_hidden", oid.Token);
            _updaterSite.RegisterUpdater(input.ID, attributeDefinitionToken);
            return input;
        }
    }
}
