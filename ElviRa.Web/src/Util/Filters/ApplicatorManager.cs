/*
 * Maps string filter keys to factory methods that build filter applicators. Each factory takes the
 * filter's IFilterMeta and asks ResolverManager for a resolver bound to that metadata. The
 * resolver works from the asset, scope, primary scope, schedule, scope label, a timebox state or a
 * true/false check. The factory then asks ModifierManager for an Include or Exclude modifier on
 * one relation and pairs the two in a new DefaultApplicator. The "Defaults" keys instead join two
 * other factories of this class into a MultiApplicator, so one key yields several applicators.
 * Each key equals its method name with underscores read as slashes.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;

namespace ElviRa.Web.Util.Filters
{
	static internal partial class ApplicatorManager
	{
		/// <summary>
		/// The ApplicatorName string is the key this factory is registered under. Editing it
		/// without editing callers that use the same string detaches them from this method. The
		/// resolver call receives filterMeta while the modifier call takes no arguments, so only
		/// the resolver half can vary with the filter's metadata.
		/// </summary>
		[ApplicatorName("Common/Scope/ScopeLabels/Include/AssetContext")]
		static internal IFilterApplicator Common_Scope_ScopeLabels_Include_AssetContext(IFilterMeta filterMeta)
		{
			// Each call constructs a fresh DefaultApplicator, so every request for this key gets
			// its own applicator object. The resolver goes first and the modifier second; every
			// DefaultApplicator in this class keeps that argument order.
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Scope.ScopeLabels.Include());
		}

		/// <summary>
		/// Same resolver as the Include factory above; the only difference is ModifierManager's
		/// Exclude() in place of Include(). That is the pattern for every Include/Exclude pair in
		/// this class.
		/// </summary>
		[ApplicatorName("Common/Scope/ScopeLabels/Exclude/AssetContext")]
		static internal IFilterApplicator Common_Scope_ScopeLabels_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Scope.ScopeLabels.Exclude());
		}

		/// <summary>
		/// Targets follows the ScopeLabels shape: an Include and an Exclude key, both resolved from
		/// Context.Asset.
		/// </summary>
		[ApplicatorName("Common/Scope/Targets/Include/AssetContext")]
		static internal IFilterApplicator Common_Scope_Targets_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Scope.Targets.Include());
		}

		[ApplicatorName("Common/Scope/Targets/Exclude/AssetContext")]
		static internal IFilterApplicator Common_Scope_Targets_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Scope.Targets.Exclude());
		}

		/// <summary>
		/// Parent is one of several relations built under more than one resolver. This key uses
		/// Context.Asset, and the next one uses Context.PrimaryScope with the same Parent Include
		/// modifier. The final key segment tells which resolver is used.
		/// </summary>
		[ApplicatorName("Common/Scope/Parent/Include/AssetContext")]
		static internal IFilterApplicator Common_Scope_Parent_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Scope.Parent.Include());
		}

		/// <summary>
		/// The suffix here is "PrimaryScope", not "PrimaryScopeContext" as in the Timebox,
		/// ScopeLabel, Issue and Request keys. Callers must use this exact spelling.
		/// </summary>
		[ApplicatorName("Common/Scope/Parent/Include/PrimaryScope")]
		static internal IFilterApplicator Common_Scope_Parent_Include_PrimaryScope(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.PrimaryScope(filterMeta),ModifierManager.Common.Scope.Parent.Include());
		}

		/// <summary>
		/// BuildProjects pairs Context.Asset with an Include modifier here and an Exclude modifier
		/// in the next factory.
		/// </summary>
		[ApplicatorName("Common/Scope/BuildProjects/Include/AssetContext")]
		static internal IFilterApplicator Common_Scope_BuildProjects_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Scope.BuildProjects.Include());
		}

		[ApplicatorName("Common/Scope/BuildProjects/Exclude/AssetContext")]
		static internal IFilterApplicator Common_Scope_BuildProjects_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Scope.BuildProjects.Exclude());
		}

		/// <summary>
		/// Schedule under Scope appears only as an Include key resolved from Context.Asset.
		/// </summary>
		[ApplicatorName("Common/Scope/Schedule/Include/AssetContext")]
		static internal IFilterApplicator Common_Scope_Schedule_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Scope.Schedule.Include());
		}

		/// <summary>
		/// Owner, like Schedule just above, has a single Include key on Context.Asset.
		/// </summary>
		[ApplicatorName("Common/Scope/Owner/Include/AssetContext")]
		static internal IFilterApplicator Common_Scope_Owner_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Scope.Owner.Include());
		}

		/// <summary>
		/// Members has the usual Include/Exclude pair, both resolved from Context.Asset.
		/// </summary>
		[ApplicatorName("Common/Scope/Members/Include/AssetContext")]
		static internal IFilterApplicator Common_Scope_Members_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Scope.Members.Include());
		}

		[ApplicatorName("Common/Scope/Members/Exclude/AssetContext")]
		static internal IFilterApplicator Common_Scope_Members_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Scope.Members.Exclude());
		}

		/// <summary>
		/// This is the only Scope key whose resolver is Context.Scope instead of Context.Asset or
		/// Context.PrimaryScope. It is paired with the ID relation's Include modifier.
		/// </summary>
		[ApplicatorName("Common/Scope/ID/Include/Scope")]
		static internal IFilterApplicator Common_Scope_ID_Include_Scope(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta),ModifierManager.Common.Scope.ID.Include());
		}

		/// <summary>
		/// Timebox keys draw modifiers from ModifierManager.Common.Timebox rather than
		/// Common.Scope. The Schedule Include modifier is shared with the ScheduleContext factory
		/// that follows.
		/// </summary>
		[ApplicatorName("Common/Timebox/Schedule/Include/AssetContext")]
		static internal IFilterApplicator Common_Timebox_Schedule_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Timebox.Schedule.Include());
		}

		/// <summary>
		/// Context.Schedule appears only in this factory. Otherwise it matches the AssetContext
		/// factory above, with the same Timebox.Schedule Include modifier.
		/// </summary>
		[ApplicatorName("Common/Timebox/Schedule/Include/ScheduleContext")]
		static internal IFilterApplicator Common_Timebox_Schedule_Include_ScheduleContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Schedule(filterMeta),ModifierManager.Common.Timebox.Schedule.Include());
		}

		/// <summary>
		/// ScheduledScopes is a nested relation under Timebox.Schedule. Its three keys all use the
		/// Include modifier and differ only in the resolver: Asset here, PrimaryScope and Scope in
		/// the next two.
		/// </summary>
		[ApplicatorName("Common/Timebox/Schedule/ScheduledScopes/Include/AssetContext")]
		static internal IFilterApplicator Common_Timebox_Schedule_ScheduledScopes_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Timebox.Schedule.ScheduledScopes.Include());
		}

		/// <summary>
		/// Same modifier as the AssetContext variant above; the resolver is Context.PrimaryScope.
		/// </summary>
		[ApplicatorName("Common/Timebox/Schedule/ScheduledScopes/Include/PrimaryScopeContext")]
		static internal IFilterApplicator Common_Timebox_Schedule_ScheduledScopes_Include_PrimaryScopeContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.PrimaryScope(filterMeta),ModifierManager.Common.Timebox.Schedule.ScheduledScopes.Include());
		}

		/// <summary>
		/// Same modifier again; the resolver is Context.Scope.
		/// </summary>
		[ApplicatorName("Common/Timebox/Schedule/ScheduledScopes/Include/ScopeContext")]
		static internal IFilterApplicator Common_Timebox_Schedule_ScheduledScopes_Include_ScopeContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta),ModifierManager.Common.Timebox.Schedule.ScheduledScopes.Include());
		}

		/// <summary>
		/// Timebox Owner has one Include key resolved from Context.Asset.
		/// </summary>
		[ApplicatorName("Common/Timebox/Owner/Include/AssetContext")]
		static internal IFilterApplicator Common_Timebox_Owner_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Timebox.Owner.Include());
		}

		/// <summary>
		/// The resolver comes from ResolverManager.Default.TimeboxState instead of Context. The
		/// Active or Closed choice sits in the resolver, and State.Code supplies the modifier.
		/// </summary>
		[ApplicatorName("Common/Timebox/State/Code/Include/Active")]
		static internal IFilterApplicator Common_Timebox_State_Code_Include_Active(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.TimeboxState.Active(filterMeta),ModifierManager.Common.Timebox.State.Code.Include());
		}

		/// <summary>
		/// Same State.Code Include modifier as the Active key above; the resolver is
		/// TimeboxState.Closed.
		/// </summary>
		[ApplicatorName("Common/Timebox/State/Code/Include/Closed")]
		static internal IFilterApplicator Common_Timebox_State_Code_Include_Closed(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.TimeboxState.Closed(filterMeta),ModifierManager.Common.Timebox.State.Code.Include());
		}

		/// <summary>
		/// Reuses the Closed resolver and switches only the modifier to Exclude. No Exclude key is
		/// paired with the Active resolver here.
		/// </summary>
		[ApplicatorName("Common/Timebox/State/Code/Exclude/Closed")]
		static internal IFilterApplicator Common_Timebox_State_Code_Exclude_Closed(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.TimeboxState.Closed(filterMeta),ModifierManager.Common.Timebox.State.Code.Exclude());
		}

		/// <summary>
		/// Theme Customer is the only Theme key built here, an Include resolved from Context.Asset.
		/// </summary>
		[ApplicatorName("Common/Theme/Customer/Include/AssetContext")]
		static internal IFilterApplicator Common_Theme_Customer_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Theme.Customer.Include());
		}

		/// <summary>
		/// Modifiers for StrategicThemeMVR come from ModifierManager.StrategicThemeMVR, outside the
		/// Common branch used by most keys. The resolver is still Default.Context.Asset.
		/// </summary>
		[ApplicatorName("StrategicThemeMVR/Epics/Include/AssetContext")]
		static internal IFilterApplicator StrategicThemeMVR_Epics_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.StrategicThemeMVR.Epics.Include());
		}

		/// <summary>
		/// Exclude counterpart of the factory above. It is the second half of the Assign/Defaults
		/// combination below.
		/// </summary>
		[ApplicatorName("StrategicThemeMVR/Epics/Exclude/AssetContext")]
		static internal IFilterApplicator StrategicThemeMVR_Epics_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.StrategicThemeMVR.Epics.Exclude());
		}

		/// <summary>
		/// Builds two applicators from the same filterMeta and passes them to one MultiApplicator.
		/// The first is Common_BaseAsset_AssetState_NotDead from this class, and the second is the
		/// Epics Include factory above. The first argument repeats the attribute key, so a key
		/// change has to be made in both places.
		/// </summary>
		[ApplicatorName("StrategicThemeMVR/Epics/Defaults")]
		static internal IFilterApplicator StrategicThemeMVR_Epics_Defaults(IFilterMeta filterMeta)
		{
			// The order of arguments is the order in which MultiApplicator receives them. The
			// state applicator comes before the relation applicator.
			return new MultiApplicator("StrategicThemeMVR/Epics/Defaults",Common_BaseAsset_AssetState_NotDead(filterMeta),StrategicThemeMVR_Epics_Include_AssetContext(filterMeta));
		}

		/// <summary>
		/// Differs from Epics/Defaults in both halves. It uses NotClosed instead of NotDead, and
		/// the Exclude Epics factory instead of Include.
		/// </summary>
		[ApplicatorName("StrategicThemeMVR/Epics/Assign/Defaults")]
		static internal IFilterApplicator StrategicThemeMVR_Epics_Assign_Defaults(IFilterMeta filterMeta)
		{
			// As with the other MultiApplicator calls, the name string matches the ApplicatorName
			// above.
			return new MultiApplicator("StrategicThemeMVR/Epics/Assign/Defaults",Common_BaseAsset_AssetState_NotClosed(filterMeta),StrategicThemeMVR_Epics_Exclude_AssetContext(filterMeta));
		}

		/// <summary>
		/// Release keys use ModifierManager.Release.Epics, again outside the Common branch.
		/// </summary>
		[ApplicatorName("Release/Epics/Include/AssetContext")]
		static internal IFilterApplicator Release_Epics_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Release.Epics.Include());
		}

		/// <summary>
		/// Same shape as StrategicThemeMVR/Epics/Defaults: the NotDead state applicator plus the
		/// Release Epics Include applicator, both from one filterMeta.
		/// </summary>
		[ApplicatorName("Release/Epics/Defaults")]
		static internal IFilterApplicator Release_Epics_Defaults(IFilterMeta filterMeta)
		{
			return new MultiApplicator("Release/Epics/Defaults",Common_BaseAsset_AssetState_NotDead(filterMeta),Release_Epics_Include_AssetContext(filterMeta));
		}

		/// <summary>
		/// This key has no Include/Exclude or context segment. It resolves from Context.ScopeLabel
		/// and uses the Include modifier of the ScopeLabel ID relation.
		/// </summary>
		[ApplicatorName("Common/ScopeLabel")]
		static internal IFilterApplicator Common_ScopeLabel(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.ScopeLabel(filterMeta),ModifierManager.Common.ScopeLabel.ID.Include());
		}

		/// <summary>
		/// The ScopeLabel Scopes relation is built under three resolvers for Include (Asset,
		/// PrimaryScope, Scope). Exclude is built under two (PrimaryScope, Asset).
		/// </summary>
		[ApplicatorName("Common/ScopeLabel/Scopes/Include/AssetContext")]
		static internal IFilterApplicator Common_ScopeLabel_Scopes_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.ScopeLabel.Scopes.Include());
		}

		/// <summary>
		/// Include on Scopes resolved from Context.PrimaryScope.
		/// </summary>
		[ApplicatorName("Common/ScopeLabel/Scopes/Include/PrimaryScopeContext")]
		static internal IFilterApplicator Common_ScopeLabel_Scopes_Include_PrimaryScopeContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.PrimaryScope(filterMeta),ModifierManager.Common.ScopeLabel.Scopes.Include());
		}

		/// <summary>
		/// Include on Scopes resolved from Context.Scope; no Exclude key uses this resolver.
		/// </summary>
		[ApplicatorName("Common/ScopeLabel/Scopes/Include/ScopeContext")]
		static internal IFilterApplicator Common_ScopeLabel_Scopes_Include_ScopeContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta),ModifierManager.Common.ScopeLabel.Scopes.Include());
		}

		/// <summary>
		/// Exclude on Scopes resolved from Context.PrimaryScope.
		/// </summary>
		[ApplicatorName("Common/ScopeLabel/Scopes/Exclude/PrimaryScopeContext")]
		static internal IFilterApplicator Common_ScopeLabel_Scopes_Exclude_PrimaryScopeContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.PrimaryScope(filterMeta),ModifierManager.Common.ScopeLabel.Scopes.Exclude());
		}

		/// <summary>
		/// Exclude on Scopes resolved from Context.Asset, the counterpart of the first Scopes key.
		/// </summary>
		[ApplicatorName("Common/ScopeLabel/Scopes/Exclude/AssetContext")]
		static internal IFilterApplicator Common_ScopeLabel_Scopes_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.ScopeLabel.Scopes.Exclude());
		}

		/// <summary>
		/// Issue keys take modifiers from ModifierManager.Common.Issue. Scope is the only Issue
		/// relation that also has a PrimaryScopeContext variant.
		/// </summary>
		[ApplicatorName("Common/Issue/Scope/Include/AssetContext")]
		static internal IFilterApplicator Common_Issue_Scope_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Issue.Scope.Include());
		}

		/// <summary>
		/// Same Issue Scope Include modifier as above, with Context.PrimaryScope as resolver.
		/// </summary>
		[ApplicatorName("Common/Issue/Scope/Include/PrimaryScopeContext")]
		static internal IFilterApplicator Common_Issue_Scope_Include_PrimaryScopeContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.PrimaryScope(filterMeta),ModifierManager.Common.Issue.Scope.Include());
		}

		/// <summary>
		/// Requests, Retrospectives, PrimaryWorkitems, BlockedPrimaryWorkitems and BlockedEpics
		/// under Issue each get an Include and an Exclude key. All of these resolve from
		/// Context.Asset.
		/// </summary>
		[ApplicatorName("Common/Issue/Requests/Include/AssetContext")]
		static internal IFilterApplicator Common_Issue_Requests_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Issue.Requests.Include());
		}

		[ApplicatorName("Common/Issue/Requests/Exclude/AssetContext")]
		static internal IFilterApplicator Common_Issue_Requests_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Issue.Requests.Exclude());
		}

		[ApplicatorName("Common/Issue/Retrospectives/Include/AssetContext")]
		static internal IFilterApplicator Common_Issue_Retrospectives_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Issue.Retrospectives.Include());
		}

		[ApplicatorName("Common/Issue/Retrospectives/Exclude/AssetContext")]
		static internal IFilterApplicator Common_Issue_Retrospectives_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Issue.Retrospectives.Exclude());
		}

		/// <summary>
		/// In this and the following Issue pairs Exclude is declared before Include. Order of
		/// declaration has no effect on which key maps to which method.
		/// </summary>
		[ApplicatorName("Common/Issue/PrimaryWorkitems/Exclude/AssetContext")]
		static internal IFilterApplicator Common_Issue_PrimaryWorkitems_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Issue.PrimaryWorkitems.Exclude());
		}

		[ApplicatorName("Common/Issue/PrimaryWorkitems/Include/AssetContext")]
		static internal IFilterApplicator Common_Issue_PrimaryWorkitems_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Issue.PrimaryWorkitems.Include());
		}

		/// <summary>
		/// BlockedPrimaryWorkitems sits beside PrimaryWorkitems as a separate relation with its own
		/// modifiers.
		/// </summary>
		[ApplicatorName("Common/Issue/BlockedPrimaryWorkitems/Exclude/AssetContext")]
		static internal IFilterApplicator Common_Issue_BlockedPrimaryWorkitems_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Issue.BlockedPrimaryWorkitems.Exclude());
		}

		[ApplicatorName("Common/Issue/BlockedPrimaryWorkitems/Include/AssetContext")]
		static internal IFilterApplicator Common_Issue_BlockedPrimaryWorkitems_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Issue.BlockedPrimaryWorkitems.Include());
		}

		/// <summary>
		/// BlockedEpics is the last Issue relation pair, again resolved from Context.Asset.
		/// </summary>
		[ApplicatorName("Common/Issue/BlockedEpics/Exclude/AssetContext")]
		static internal IFilterApplicator Common_Issue_BlockedEpics_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Issue.BlockedEpics.Exclude());
		}

		[ApplicatorName("Common/Issue/BlockedEpics/Include/AssetContext")]
		static internal IFilterApplicator Common_Issue_BlockedEpics_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Issue.BlockedEpics.Include());
		}

		/// <summary>
		/// The resolver comes from ResolverManager.Common rather than ResolverManager.Default. The
		/// True and False keys both use the CheckInactivate Include modifier, so the boolean is
		/// carried only by the resolver.
		/// </summary>
		[ApplicatorName("Common/Issue/CheckInactivate/True")]
		static internal IFilterApplicator Common_Issue_CheckInactivate_True(IFilterMeta filterMeta)
		{
			// Passing filterMeta to CheckInactivate.True ties the check to this filter's metadata.
			// The modifier side is the same object type as in the False variant.
			return new DefaultApplicator(ResolverManager.Common.Issue.CheckInactivate.True(filterMeta),ModifierManager.Common.Issue.CheckInactivate.Include());
		}

		/// <summary>
		/// Differs from the True key only in calling CheckInactivate.False for the resolver.
		/// </summary>
		[ApplicatorName("Common/Issue/CheckInactivate/False")]
		static internal IFilterApplicator Common_Issue_CheckInactivate_False(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Common.Issue.CheckInactivate.False(filterMeta),ModifierManager.Common.Issue.CheckInactivate.Include());
		}

		/// <summary>
		/// CheckReactivate follows the same True/False split as CheckInactivate, with its own
		/// resolver and modifier branch.
		/// </summary>
		[ApplicatorName("Common/Issue/CheckReactivate/True")]
		static internal IFilterApplicator Common_Issue_CheckReactivate_True(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Common.Issue.CheckReactivate.True(filterMeta),ModifierManager.Common.Issue.CheckReactivate.Include());
		}

		/// <summary>
		/// The False resolver is paired with Include, matching the True key.
		/// </summary>
		[ApplicatorName("Common/Issue/CheckReactivate/False")]
		static internal IFilterApplicator Common_Issue_CheckReactivate_False(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Common.Issue.CheckReactivate.False(filterMeta),ModifierManager.Common.Issue.CheckReactivate.Include());
		}

		/// <summary>
		/// Request Scope has the same two resolvers as Issue Scope, here declared with
		/// PrimaryScopeContext first.
		/// </summary>
		[ApplicatorName("Common/Request/Scope/Include/PrimaryScopeContext")]
		static internal IFilterApplicator Common_Request_Scope_Include_PrimaryScopeContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.PrimaryScope(filterMeta),ModifierManager.Common.Request.Scope.Include());
		}

		[ApplicatorName("Common/Request/Scope/Include/AssetContext")]
		static internal IFilterApplicator Common_Request_Scope_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Request.Scope.Include());
		}

		/// <summary>
		/// Request Issues is the reverse direction of Issue Requests above. Each side has its own
		/// modifier branch in ModifierManager.
		/// </summary>
		[ApplicatorName("Common/Request/Issues/Include/AssetContext")]
		static internal IFilterApplicator Common_Request_Issues_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Request.Issues.Include());
		}

		[ApplicatorName("Common/Request/Issues/Exclude/AssetContext")]
		static internal IFilterApplicator Common_Request_Issues_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Request.Issues.Exclude());
		}

		/// <summary>
		/// Request PrimaryWorkitems and Epics each have an Exclude/Include pair on Context.Asset.
		/// </summary>
		[ApplicatorName("Common/Request/PrimaryWorkitems/Exclude/AssetContext")]
		static internal IFilterApplicator Common_Request_PrimaryWorkitems_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Request.PrimaryWorkitems.Exclude());
		}

		[ApplicatorName("Common/Request/PrimaryWorkitems/Include/AssetContext")]
		static internal IFilterApplicator Common_Request_PrimaryWorkitems_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Request.PrimaryWorkitems.Include());
		}

		[ApplicatorName("Common/Request/Epics/Exclude/AssetContext")]
		static internal IFilterApplicator Common_Request_Epics_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Request.Epics.Exclude());
		}

		[ApplicatorName("Common/Request/Epics/Include/AssetContext")]
		static internal IFilterApplicator Common_Request_Epics_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Request.Epics.Include());
		}

		/// <summary>
		/// Epic Requests pairs with Request Epics just above. The modifiers come from
		/// ModifierManager.Common.Epic.
		/// </summary>
		[ApplicatorName("Common/Epic/Requests/Include/AssetContext")]
		static internal IFilterApplicator Common_Epic_Requests_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Epic.Requests.Include());
		}

		[ApplicatorName("Common/Epic/Requests/Exclude/AssetContext")]
		static internal IFilterApplicator Common_Epic_Requests_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Epic.Requests.Exclude());
		}

		/// <summary>
		/// Request uses the same ResolverManager.Common True/False pattern as the Issue checks. The
		/// modifier is always the Include form of the matching check.
		/// </summary>
		[ApplicatorName("Common/Request/CheckInactivate/True")]
		static internal IFilterApplicator Common_Request_CheckInactivate_True(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Common.Request.CheckInactivate.True(filterMeta),ModifierManager.Common.Request.CheckInactivate.Include());
		}

		[ApplicatorName("Common/Request/CheckInactivate/False")]
		static internal IFilterApplicator Common_Request_CheckInactivate_False(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Common.Request.CheckInactivate.False(filterMeta),ModifierManager.Common.Request.CheckInactivate.Include());
		}

		/// <summary>
		/// Reactivate check for Request: True resolver here, False in the next factory.
		/// </summary>
		[ApplicatorName("Common/Request/CheckReactivate/True")]
		static internal IFilterApplicator Common_Request_CheckReactivate_True(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Common.Request.CheckReactivate.True(filterMeta),ModifierManager.Common.Request.CheckReactivate.Include());
		}

		[ApplicatorName("Common/Request/CheckReactivate/False")]
		static internal IFilterApplicator Common_Request_CheckReactivate_False(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Common.Request.CheckReactivate.False(filterMeta),ModifierManager.Common.Request.CheckReactivate.Include());
		}

		/// <summary>
		/// Retrospective Scope is the only Retrospective key, an Include resolved from
		/// Context.Asset.
		/// </summary>
		[ApplicatorName("Common/Retrospective/Scope/Include/AssetContext")]
		static internal IFilterApplicator Common_Retrospective_Scope_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta),ModifierManager.Common.Retrospective.Scope.Include());
		}
	}
}
