/*
 * Supplies schedule gadgets with attribute definitions on the schedule asset type taken from the
 * current schedule context, looking each one up by name on every access. Besides Timeboxes, Name
 * and IsInactive, it defines aggregate paths parameterised by $Scope and $Team: estimate sums over
 * primary workitems, and the earliest begin and latest end dates of scheduled scopes. The data
 * retriever and localizer are injected through setters that only subclasses can read.
 */
using ElviRa.Meta;
using ElviRa.Web.Injection;
using ElviRa.Web.Util;
namespace ElviRa.Web.Gadgets
{
    public abstract class ScheduleBaseGadget : Gadget, INeedDataRetriever, INeedLocalizer
    {
        protected IAssetType ScheduleType {
            get { return ContextManager.ScheduleContext.AssetType; }
        }
        protected IAttributeDefinition ScheduleTimeboxes {
            get { return ScheduleType.GetAttributeDefinition("Timeboxes"); }
        }
        protected IAttributeDefinition ScheduleName {
            get { return ScheduleType.GetAttributeDefinition("Name"); }
        }
        protected IAttributeDefinition ScheduleIsInactive {
            get { return ScheduleType.GetAttributeDefinition("IsInactive"); }
        }

        protected IAttributeDefinition ScheduleTotalScheduledEstimate
        {
            get
            {
                // Counts only team workitems whose AssetState is not Dead and whose Timebox is
                // set, so work without a timebox is left out of this total.
                return ScheduleType.GetAttributeDefinition(
                    "ScheduledScopes[ID=$Scope].Workitems:PrimaryWorkitem[AssetState!=\"Dead\";Team=$Team;Timebox!='NULL'].Estimate.@Sum");
            }
        }
        
        protected IAttributeDefinition ScheduleTotalClosedEstimate
        {
            get
            {
                // The closed and open totals filter on EffectiveAssetState and team only; unlike
                // the scheduled total, they apply no AssetState or Timebox condition.
                return ScheduleType.GetAttributeDefinition(
                    "ScheduledScopes[ID=$Scope].Workitems:PrimaryWorkitem[EffectiveAssetState=\"Closed\";Team=$Team].Estimate.@Sum");
            }
        }

        protected IAttributeDefinition ScheduleTotalOpenEstimate
        {
            get
            {
                return ScheduleType.GetAttributeDefinition(
                    "ScheduledScopes[ID=$Scope].Workitems:PrimaryWorkitem[EffectiveAssetState!=\"Closed\";Team=$Team].Estimate.@Sum");
            }
        }       

        protected IAttributeDefinition ScheduleEarliestBeginDate {
            get { return ScheduleType.GetAttributeDefinition("ScheduledScopes[ID=$Scope].BeginDate.@MinDate");}
        }
        protected IAttributeDefinition ScheduleLatestEndDate {
            get { return ScheduleType.GetAttributeDefinition("ScheduledScopes[ID=$Scope].EndDate.@MaxDate"); }
        }
        public IDataRetriever DataRetriever { protected get; set; }
        public ILocalizer Localizer { protected get; set; }
    }
}
