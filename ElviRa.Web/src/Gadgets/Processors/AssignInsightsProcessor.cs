/*
 * Records a scheduling event for each assign action in a gadget request that sets a Team value.
 * Actions come from AssignProcessor.GetActions over the raw request value. Only
 * AssignAttributeAction items with a non-null value whose asset type Is the Team type pass, and
 * each is logged with the receiving asset's type token. Nothing is saved here.
 */
using ElviRa.Web.EventTracing;

namespace ElviRa.Web.Gadgets.Processors {
    using System.Collections;
    using System.Linq;

    using ElviRa.Web.Gadgets.Processors;
    using ElviRa.Meta;
    using static AssignProcessor;

    public class AssignInsightsProcessor : BaseParameterProcessor {
        private readonly IMetaModel _metaModel;
        private readonly IAssetType _teamAssetType;
        private readonly SchedulingEventSource _log;

        public AssignInsightsProcessor(IMetaModel metaModel, SchedulingEventSource schedulingEvents) {
            _metaModel = metaModel;
            _teamAssetType = metaModel.GetAssetType("Team");
            _log = schedulingEvents;
        }

        protected override string PropertyName {
            get { return "Assign"; }
        }

        protected override void InternalProcess(IDictionary parms, object obj) {
            var actions = from item in GetActions((IEnumerable)obj, _metaModel).OfType<AssignAttributeAction>()
                          where !item.Value.IsNull && item.Value.AssetType.Is(_teamAssetType)
                          select item;

            foreach (var action in actions) {
                _log.TeamAssigned("TeamScheduling", action.Receiver.AssetType.Token);
            }
        }
    }
}
