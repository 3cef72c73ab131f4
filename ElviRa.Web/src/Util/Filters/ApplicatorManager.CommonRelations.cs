using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;

#pragma warning disable 436
namespace ElviRa.Web.Util.Filters {
 	/// <summary>
 	/// 	RETROSPECTIVE APPLICATORS
 	/// </summary>
 	/// <Retrospective>
 	///     <Scope>
 	///     	<Include>
 	///     		<ScopeContext/>
 	///     	</Include>
 	///     </Scope>    
 	///     <Issues>
 	///     	<Include>
 	///     		<AssetContext/>
 	///     	</Include>
 	///     	<Exclude>
 	///     		<AssetContext/>
 	///     	</Exclude>
 	///     </Issues>
 	///     <CheckInactivate>
 	///     	<Include>
 	///     		<True>
 	///     			<ListContext/>
 	///     		</True>
 	///     		<False>
 	///     			<ListContext/>
 	///     		</False>
 	///     	</Include>
 	///     </CheckInactivate>
 	///     <CheckReactivate>
 	///     	<Include>
 	///     		<True>
 	///     			<ListContext/>
 	///     		</True>
 	///     		<False>
 	///     			<ListContext/>
 	///     		</False>
 	///     	</Include>
 	///     </CheckReactivate>
 	/// </Retrospective>
 	/// <Goal>
 	///     <Scope>
 	///     	<Include>
 	///     		<AssetContext/>
 	///     	</Include>
 	///         <Workitems>
 	///         	<Include>
 	///         		<AssetContext/>
 	///         	</Include>
 	///         </Workitems>   
 	///     </Scope>    
 	///     <Workitems>
 	///     	<Exclude>
 	///     		<AssetContext/>
 	///     	</Exclude>
 	///     </Workitems>
 	///     <WorkitemsChildrenMeAndDown>
 	///     	<Include>
 	///     		<AssetContext/>
 	///     	</Include>
 	///     </WorkitemsChildrenMeAndDown>
 	/// </Goal>
 	/// <BuildProject>
 	///     <Scopes>
 	///     	<Include>
 	///     		<AssetContext/>
 	///     		<PrimaryScopeContext/>
 	///     	</Include>
 	///     	<Exclude>
 	///     		<AssetContext/>
 	///     	</Exclude>
 	///     </Scopes>
 	/// </BuildProject>
 	/// <Schedule>
 	///     <ScheduledScopes>
 	///     	<Include>
 	///     		<AssetContext/>
 	///     	</Include>
 	///     </ScheduledScopes>
 	///     <Timeboxes>
 	///     	<Include>
 	///     		<AssetContext/>
 	///     	</Include>
 	///     </Timeboxes>
 	/// </Schedule>
 	/// <Epic>
 	///     <BlockingIssues>
 	///     	<Include>
 	///     		<AssetContext/>
 	///     	</Include>
 	///     	<Exclude>
 	///     		<AssetContext/>
 	///     	</Exclude>
 	///     </BlockingIssues>
 	/// </Epic>
 	/// <Story>
 	///     <Customer>
 	///     	<Exclude>
 	///     		<AssetContext/>
 	///     	</Exclude>
 	///     	<Include>
 	///     		<AssetContext/>
 	///     	</Include>
 	///     </Customer>
 	///     <Issues>
 	///     	<Include>
 	///     		<AssetContext/>
 	///     	</Include>
 	///     	<Exclude>
 	///     		<AssetContext/>
 	///     	</Exclude>
 	///     </Issues>
 	///     <BlockingIssues>
 	///     	<Include>
 	///     		<AssetContext/>
 	///     	</Include>
 	///     	<Exclude>
 	///     		<AssetContext/>
 	///     	</Exclude>
 	///     </BlockingIssues>
 	///     <IdentifiedIn>
 	///     	<Include>
 	///     		<AssetContext/>
 	///     	</Include>
 	///     	<Exclude>
 	///     		<AssetContext/>
 	///     	</Exclude>
 	///     </IdentifiedIn>
 	///     <Requests>
 	///     	<Include>
 	///     		<AssetContext/>
 	///     	</Include>
 	///     	<Exclude>
 	///     		<AssetContext/>
 	///     	</Exclude>
 	///     </Requests>
 	///     <Release>
 	///     	<Include>
 	///     		<AssetContext/>
 	///     	</Include>
 	///     </Release>
 	/// </Story>
 	/// <Defect>
 	///     <Issues>
 	///     	<Include>
 	///     		<AssetContext/>
 	///     	</Include>
 	///     	<Exclude>
 	///     		<AssetContext/>
 	///     	</Exclude>
 	///     </Issues>
 	///     <BlockingIssues>
 	///     	<Include>
 	///     		<AssetContext/>
 	///     	</Include>
 	///     	<Exclude>
 	///     		<AssetContext/>
 	///     	</Exclude>
 	///     </BlockingIssues>
 	///     <Requests>
 	///     	<Include>
 	///     		<AssetContext/>
 	///     	</Include>
 	///     	<Exclude>
 	///     		<AssetContext/>
 	///     	</Exclude>
 	///     </Requests>
 	///     <Release>
 	///     	<Include>
 	///     		<AssetContext/>
 	///     	</Include>
 	///     </Release>
 	///     <VerifiedBy>
 	///     	<Include>
 	///     		<AssetContext/>
 	///     	</Include>
 	///     </VerifiedBy>
 	///     <AffectedPrimaryWorkitems>
 	///     	<Exclude>
 	///     		<AssetContext/>
 	///     	</Exclude>
 	///     	<Include>
 	///     		<AssetContext/>
 	///     	</Include>
 	///     </AffectedPrimaryWorkitems>
 	///     <FoundInBuildRuns>
 	///     	<Include>
 	///     		<AssetContext />
 	///     	</Include>
 	///     	<Exclude>
 	///     		<AssetContext />
 	///     	</Exclude>
 	///     </FoundInBuildRuns>
 	/// </Defect>
 	/// <TestSet>
 	///     <BlockingIssues>
 	///     	<Include>
 	///     		<AssetContext/>
 	///     	</Include>
 	///     	<Exclude>
 	///     		<AssetContext/>
 	///     	</Exclude>
 	///     </BlockingIssues>
 	/// </TestSet>
 	/// <RegressionTest>
 	///     <Scope>
 	///     	<Include>
 	///     		<AssetContext/>
 	///     	</Include>
 	///     </Scope>
 	///     <CheckInactivate>
 	///     	<Include>
 	///     		<True>
 	///     			<ListContext/>
 	///     		</True>
 	///     		<False>
 	///     			<ListContext/>
 	///     		</False>
 	///     	</Include>
 	///     </CheckInactivate>
 	///     <CheckReactivate>
 	///     	<Include>
 	///     		<True>
 	///     			<ListContext/>
 	///     		</True>
 	///     		<False>
 	///     			<ListContext/>
 	///     		</False>
 	///     	</Include>
 	///     </CheckReactivate>
 	/// </RegressionTest>
 	/// <Team>
 	///     <Scopes>
 	///     	<Include>
 	///     		<ScopeContext/>
 	///     	</Include>
 	///     </Scopes>
 	/// </Team>
 	/// <MemberLabel>
 	///     <Members>
 	///     	<Include>
 	///     		<AssetContext/>
 	///     	</Include>
 	///     	<Scopes>
 	///     		<Include>
 	///     			<ScopeContext/>
 	///     			<PrimaryScopeContext/>
 	///     		</Include>
 	///     	</Scopes>
 	///     </Members>
 	/// </MemberLabel>
 	/// <Bundle>
 	///     <ChangeSets>
 	///     	<PrimaryWorkitems>
 	///     		<Include>
 	///     			<AssetContext/>
 	///     		</Include>
 	///     	</PrimaryWorkitems>
 	///     </ChangeSets>
 	/// </Bundle>
 	/// <Delivery>
 	///     <ChangeSets>
 	///     	<PrimaryWorkitems>
 	///     		<Include>
 	///     			<AssetContext/>
 	///     		</Include>
 	///     	</PrimaryWorkitems>
 	///     </ChangeSets>
 	/// </Delivery>
 	/// <ChangeSet>
 	///     <PrimaryWorkitems>
 	///     	<Include>
 	///     		<AssetContext/>
 	///     	</Include>
 	///     </PrimaryWorkitems>
 	///     <BuildRuns>
 	///     	<Include>
 	///     		<AssetContext/>
 	///     	</Include>
 	///     </BuildRuns>
 	/// </ChangeSet>
 	/// <BuildRun>
 	///     <ChangeSets>
 	///     	<Include>
 	///     		<AssetContext/>
 	///     	</Include>
 	///     	<PrimaryWorkitems>
 	///     		<Include>
 	///     			<AssetContext/>
 	///     		</Include>
 	///     	</PrimaryWorkitems>
 	///     </ChangeSets>
 	///     <BuildProject>
 	///     	<Scopes>
 	///     		<Include>
 	///     			<PrimaryScopeContext/>
 	///     		</Include>
 	///     	</Scopes>
 	///     	<Include>
 	///     		<AssetContext/>
 	///     	</Include>
 	///     </BuildProject>
 	/// </BuildRun>
 	/// <Label>
 	///     <Key>
 	///     	<Include>
 	///     		<AssetContext/>
 	///     	</Include>
 	///     </Key>
 	/// </Label>
 	/// <Context>
 	///     <AssetListContext/>
 	///     <PrimaryScopeContext/>
 	///     <AssetContext/>
 	///     <ScopeContext/>
 	///     <IdeaContext/>
 	/// </Context>
    internal static partial class ApplicatorManager 
	{
        /// <summary>
 		///   Include assets that are children of (in progress of) this context Scope
 		/// </summary>
        [ApplicatorName("Common/Retrospective/Scope/Include/ScopeContext")]
        internal static IFilterApplicator Common_Retrospective_Scope_Include_ScopeContext(IFilterMeta filterMeta)
		{
			// This rule resolves the context Scope, not the context Asset as most rules here do.
			// The modifier therefore receives a scope value.
			return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Retrospective.Scope.Include());
		}
        /// <summary>
 		///   Include assets that could affect the progress of this context Asset, can be either a Team Room, Team or Whatever
 		///		Filters prior to UI work
 		/// </summary>
        [ApplicatorName("Common/Retrospective/Issues/Include/AssetContext")]
        internal static IFilterApplicator Common_Retrospective_Issues_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Retrospective.Issues.Include());
		}
        /// <summary>
 		///   Exclude assets that could affect the progress of this context Asset, can be either a Team Room, Team or Whatever
 		///		Filters prior to UI work
 		/// </summary>
        [ApplicatorName("Common/Retrospective/Issues/Exclude/AssetContext")]
        internal static IFilterApplicator Common_Retrospective_Issues_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Retrospective.Issues.Exclude());
		}
        /// <summary>
        /// The True and False rules for CheckInactivate share one modifier,
        /// ModifierManager.Common.Retrospective.CheckInactivate.Include(). Only the resolver
        /// differs, so the True or False branch decides which context value reaches the shared
        /// query modifier. A change to that modifier affects both rules.
        /// </summary>
        [ApplicatorName("Common/Retrospective/CheckInactivate/True")]
        internal static IFilterApplicator Common_Retrospective_CheckInactivate_True(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Common.Retrospective.CheckInactivate.True(filterMeta), ModifierManager.Common.Retrospective.CheckInactivate.Include());
		}
        /// <summary>
        /// This is the False counterpart of the rule above. Its modifier is the same Include(), and
        /// only the resolver is swapped.
        /// </summary>
        [ApplicatorName("Common/Retrospective/CheckInactivate/False")]
        internal static IFilterApplicator Common_Retrospective_CheckInactivate_False(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Common.Retrospective.CheckInactivate.False(filterMeta), ModifierManager.Common.Retrospective.CheckInactivate.Include());
		}
        /// <summary>
        /// CheckReactivate follows the CheckInactivate pattern: one shared Include() modifier, with
        /// True and False chosen by the resolver alone.
        /// </summary>
        [ApplicatorName("Common/Retrospective/CheckReactivate/True")]
        internal static IFilterApplicator Common_Retrospective_CheckReactivate_True(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Common.Retrospective.CheckReactivate.True(filterMeta), ModifierManager.Common.Retrospective.CheckReactivate.Include());
		}
        /// <summary>
        /// This is the False counterpart of CheckReactivate/True, with the same modifier and a
        /// different resolver.
        /// </summary>
        [ApplicatorName("Common/Retrospective/CheckReactivate/False")]
        internal static IFilterApplicator Common_Retrospective_CheckReactivate_False(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Common.Retrospective.CheckReactivate.False(filterMeta), ModifierManager.Common.Retrospective.CheckReactivate.Include());
		}
        /// <summary>
 		///   List the assets of this context Goal
 		/// </summary>
        [ApplicatorName("Common/Goal/Scope/Include/AssetContext")]
        internal static IFilterApplicator Common_Goal_Scope_Include_AssetContext(IFilterMeta filterMeta)
		{
			// The key says Scope/Include, but the modifier comes from the ChildrenMeAndDown branch
			// of Goal.Scope. Renaming either side leaves the other unchanged.
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Goal.Scope.ChildrenMeAndDown.Include());
		}
        /// <summary>
 		///   List the assets of this context Goal
 		/// </summary>
        [ApplicatorName("Common/Goal/Scope/Workitems")]
        internal static IFilterApplicator Common_Goal_Scope_Workitems(IFilterMeta filterMeta)
		{
			// The lookup key here is "Common/Goal/Scope/Workitems", with no Include/AssetContext
			// suffix, unlike its sibling rules. Callers must use this exact string. The modifier
			// is the Workitems branch nested under Goal.Scope.ChildrenMeAndDown.
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Goal.Scope.ChildrenMeAndDown.Workitems.Include());
		}
        [ApplicatorName("Common/Goal/Workitems/Exclude/AssetContext")]
        internal static IFilterApplicator Common_Goal_Workitems_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Goal.Workitems.Exclude());
		}
        [ApplicatorName("Common/Goal/WorkitemsChildrenMeAndDown/Include/AssetContext")]
        internal static IFilterApplicator Common_Goal_WorkitemsChildrenMeAndDown_Include_AssetContext(IFilterMeta filterMeta)
		{
			// This is a separate rule from Goal/Scope/Workitems above. It uses the
			// Goal.WorkitemsChildrenMeAndDown modifier instead of the one nested under Scope.
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Goal.WorkitemsChildrenMeAndDown.Include());
		}
        /// <summary>
 		///   List the buildprojects of this context Asset
 		/// </summary>
        [ApplicatorName("Common/BuildProject/Scopes/Include/AssetContext")]
        internal static IFilterApplicator Common_BuildProject_Scopes_Include_AssetContext(IFilterMeta filterMeta)
		{
			// This rule and the PrimaryScopeContext rule below share
			// BuildProject.Scopes.Include(). They differ only in whether the context asset or the
			// primary scope is resolved.
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.BuildProject.Scopes.Include());
		}
        /// <summary>
 		///   List the buildprojects of this context Scope Asset or Any 
 		/// </summary>
        [ApplicatorName("Common/BuildProject/Scopes/Include/PrimaryScopeContext")]
        internal static IFilterApplicator Common_BuildProject_Scopes_Include_PrimaryScopeContext(IFilterMeta filterMeta)
		{
			// This uses the same modifier as the AssetContext rule above, but the resolver
			// supplies the primary scope instead of the context asset.
			return new DefaultApplicator(ResolverManager.Default.Context.PrimaryScope(filterMeta), ModifierManager.Common.BuildProject.Scopes.Include());
		}
        [ApplicatorName("Common/BuildProject/Scopes/Exclude/AssetContext")]
        internal static IFilterApplicator Common_BuildProject_Scopes_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.BuildProject.Scopes.Exclude());
		}

		/// <summary>
 		///   List the Schedule ScheduledScopes of this context Scope
 		/// </summary>
        [ApplicatorName("Common/Schedule/ScheduledScopes/Include/AssetContext")]
        internal static IFilterApplicator Common_Schedule_ScheduledScopes_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Schedule.ScheduledScopes.Include());
		}

		/// <summary>
 		///   List the Schedule Timeboxes of this context Scope
 		/// </summary>
        [ApplicatorName("Common/Schedule/Timeboxes/Include/AssetContext")]
        internal static IFilterApplicator Common_Schedule_Timeboxes_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Schedule.Timeboxes.Include());
		}

        /// <summary>
 		///   Include assets that could affect the progress of this context Asset, can be either a Team Room, Team or Whatever
 		///		Filters prior to UI work
 		/// </summary>
        [ApplicatorName("Common/Epic/BlockingIssues/Include/AssetContext")]
        internal static IFilterApplicator Common_Epic_BlockingIssues_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Epic.BlockingIssues.Include());
		}
        /// <summary>
 		///   Exclude assets that could affect the progress of this context Asset, can be either a Team Room, Team or Whatever
 		///		Filters prior to UI work
 		/// </summary>
        [ApplicatorName("Common/Epic/BlockingIssues/Exclude/AssetContext")]
        internal static IFilterApplicator Common_Epic_BlockingIssues_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Epic.BlockingIssues.Exclude());
		}

        /// <summary>
        /// Customer declares Exclude before Include; lookup is by the attribute name, so this order
        /// has no effect.
        /// </summary>
        [ApplicatorName("Common/Story/Customer/Exclude/AssetContext")]
        internal static IFilterApplicator Common_Story_Customer_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Story.Customer.Exclude());
		}
        [ApplicatorName("Common/Story/Customer/Include/AssetContext")]
        internal static IFilterApplicator Common_Story_Customer_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Story.Customer.Include());
		}
        /// <summary>
 		///   Include assets that could affect the progress of this context Asset, can be either a Team Room, Team or Whatever
 		///		Filters prior to UI work
 		/// </summary>
        [ApplicatorName("Common/Story/Issues/Include/AssetContext")]
        internal static IFilterApplicator Common_Story_Issues_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Story.Issues.Include());
		}
        /// <summary>
 		///   Exclude assets that could affect the progress of this context Asset, can be either a Team Room, Team or Whatever
 		///		Filters prior to UI work
 		/// </summary>
        [ApplicatorName("Common/Story/Issues/Exclude/AssetContext")]
        internal static IFilterApplicator Common_Story_Issues_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Story.Issues.Exclude());
		}
        /// <summary>
 		///   Include assets that could affect the progress of this context Asset, can be either a Team Room, Team or Whatever
 		///		Filters prior to UI work
 		/// </summary>
        [ApplicatorName("Common/Story/BlockingIssues/Include/AssetContext")]
        internal static IFilterApplicator Common_Story_BlockingIssues_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Story.BlockingIssues.Include());
		}
        /// <summary>
 		///   Exclude assets that could affect the progress of this context Asset, can be either a Team Room, Team or Whatever
 		///		Filters prior to UI work
 		/// </summary>
        [ApplicatorName("Common/Story/BlockingIssues/Exclude/AssetContext")]
        internal static IFilterApplicator Common_Story_BlockingIssues_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Story.BlockingIssues.Exclude());
		}
        /// <summary>
 		///   Include assets this defect is identified in
 		///		Filters prior to UI work
 		/// </summary>
        [ApplicatorName("Common/Story/IdentifiedIn/Include/AssetContext")]
        internal static IFilterApplicator Common_Story_IdentifiedIn_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Story.IdentifiedIn.Include());
		}
        /// <summary>
 		///   Exclude assets this defect is identified in
 		///		Filters prior to UI work
 		/// </summary>
        [ApplicatorName("Common/Story/IdentifiedIn/Exclude/AssetContext")]
        internal static IFilterApplicator Common_Story_IdentifiedIn_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Story.IdentifiedIn.Exclude());
		}
        /// <summary>
 		///   Include assets that could affect the progress of this context Asset, can be either a Team Room, Team or Whatever
 		///		Filters prior to UI work
 		/// </summary>
        [ApplicatorName("Common/Story/Requests/Include/AssetContext")]
        internal static IFilterApplicator Common_Story_Requests_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Story.Requests.Include());
		}
        /// <summary>
 		///   Exclude assets that could affect the progress of this context Asset, can be either a Team Room, Team or Whatever
 		///		Filters prior to UI work
 		/// </summary>
        [ApplicatorName("Common/Story/Requests/Exclude/AssetContext")]
        internal static IFilterApplicator Common_Story_Requests_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Story.Requests.Exclude());
		}
        /// <summary>
 		///   Include assets that could affect the progress of this context Asset, can be either a Team Room, Team or Whatever
 		///		Filters prior to UI work
 		/// </summary>
        [ApplicatorName("Common/Story/Release/Include/AssetContext")]
        internal static IFilterApplicator Common_Story_Release_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Story.Release.Include());
		}

        /// <summary>
 		///   Include assets that could affect the progress of this context Asset, can be either a Team Room, Team or Whatever
 		///		Filters prior to UI work
 		/// </summary>
        [ApplicatorName("Common/Defect/Issues/Include/AssetContext")]
        internal static IFilterApplicator Common_Defect_Issues_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Defect.Issues.Include());
		}
        /// <summary>
 		///   Exclude assets that could affect the progress of this context Asset, can be either a Team Room, Team or Whatever
 		///		Filters prior to UI work
 		/// </summary>
        [ApplicatorName("Common/Defect/Issues/Exclude/AssetContext")]
        internal static IFilterApplicator Common_Defect_Issues_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Defect.Issues.Exclude());
		}
        /// <summary>
 		///   Include assets that could affect the progress of this context Asset, can be either a Team Room, Team or Whatever
 		///		Filters prior to UI work
 		/// </summary>
        [ApplicatorName("Common/Defect/BlockingIssues/Include/AssetContext")]
        internal static IFilterApplicator Common_Defect_BlockingIssues_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Defect.BlockingIssues.Include());
		}
        /// <summary>
 		///   Exclude assets that could affect the progress of this context Asset, can be either a Team Room, Team or Whatever
 		///		Filters prior to UI work
 		/// </summary>
        [ApplicatorName("Common/Defect/BlockingIssues/Exclude/AssetContext")]
        internal static IFilterApplicator Common_Defect_BlockingIssues_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Defect.BlockingIssues.Exclude());
		}
        /// <summary>
 		///   Include assets that could affect the progress of this context Asset, can be either a Team Room, Team or Whatever
 		///		Filters prior to UI work
 		/// </summary>
        [ApplicatorName("Common/Defect/Requests/Include/AssetContext")]
        internal static IFilterApplicator Common_Defect_Requests_Include_AssetContext(IFilterMeta filterMeta)
		{
			// Within Defect, the Release rule sits between Requests Include and Requests Exclude.
			// Because rules are found by their name string, declaration order does not matter.
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Defect.Requests.Include());
		}
        /// <summary>
 		///   Include assets that could affect the progress of this context Asset, can be either a Team Room, Team or Whatever
 		///		Filters prior to UI work
 		/// </summary>
        [ApplicatorName("Common/Defect/Release/Include/AssetContext")]
        internal static IFilterApplicator Common_Defect_Release_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Defect.Release.Include());
		}
        /// <summary>
 		///   Exclude assets that could affect the progress of this context Asset, can be either a Team Room, Team or Whatever
 		///		Filters prior to UI work
 		/// </summary>
        [ApplicatorName("Common/Defect/Requests/Exclude/AssetContext")]
        internal static IFilterApplicator Common_Defect_Requests_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Defect.Requests.Exclude());
		}
        [ApplicatorName("Common/Defect/VerifiedBy/Include/AssetContext")]
        internal static IFilterApplicator Common_Defect_VerifiedBy_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Defect.VerifiedBy.Include());
		}
        /// <summary>
        /// AffectedPrimaryWorkitems is declared with Exclude before Include. As with all rules
        /// here, only the attribute string matters for lookup.
        /// </summary>
        [ApplicatorName("Common/Defect/AffectedPrimaryWorkitems/Exclude/AssetContext")]
        internal static IFilterApplicator Common_Defect_AffectedPrimaryWorkitems_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Defect.AffectedPrimaryWorkitems.Exclude());
		}
        [ApplicatorName("Common/Defect/AffectedPrimaryWorkitems/Include/AssetContext")]
        internal static IFilterApplicator Common_Defect_AffectedPrimaryWorkitems_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Defect.AffectedPrimaryWorkitems.Include());
		}
        [ApplicatorName("Common/Defect/FoundInBuildRuns/Include/AssetContext")]
        internal static IFilterApplicator Common_Defect_FoundInBuildRuns_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Defect.FoundInBuildRuns.Include());
		}
        [ApplicatorName("Common/Defect/FoundInBuildRuns/Exclude/AssetContext")]
        internal static IFilterApplicator Common_Defect_FoundInBuildRuns_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Defect.FoundInBuildRuns.Exclude());
		}

        /// <summary>
 		///   Include assets that could affect the progress of this context Asset, can be either a Team Room, Team or Whatever
 		///		Filters prior to UI work
 		/// </summary>
        [ApplicatorName("Common/TestSet/BlockingIssues/Include/AssetContext")]
        internal static IFilterApplicator Common_TestSet_BlockingIssues_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.TestSet.BlockingIssues.Include());
		}
        /// <summary>
 		///   Exclude assets that could affect the progress of this context Asset, can be either a Team Room, Team or Whatever
 		///		Filters prior to UI work
 		/// </summary>
        [ApplicatorName("Common/TestSet/BlockingIssues/Exclude/AssetContext")]
        internal static IFilterApplicator Common_TestSet_BlockingIssues_Exclude_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.TestSet.BlockingIssues.Exclude());
		}

        [ApplicatorName("Common/Context/AssetListContext")]
        internal static IFilterApplicator Common_Context_AssetListContext(IFilterMeta filterMeta)
		{
			// AssetListContext resolves the page's asset list, not a single asset, and pairs it
			// with the AssetList modifier.
			return new DefaultApplicator(ResolverManager.Default.Context.AssetListContext(filterMeta), ModifierManager.Common.Context.AssetList());
		}
        [ApplicatorName("Common/Context/PrimaryScopeContext")]
        internal static IFilterApplicator Common_Context_PrimaryScopeContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.PrimaryScope(filterMeta), ModifierManager.Common.Context.PrimaryScope());
		}
        [ApplicatorName("Common/Context/AssetContext")]
        internal static IFilterApplicator Common_Context_AssetContext(IFilterMeta filterMeta)
		{
			// The key says AssetContext, but the modifier used is Context.ContextOid().
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Context.ContextOid());
		}
        [ApplicatorName("Common/Context/IdeaContext")]
        internal static IFilterApplicator Common_Context_IdeaContext(IFilterMeta filterMeta)
		{
			// This is the only Context rule whose resolver comes from ResolverManager.Common
			// instead of ResolverManager.Default.
			return new DefaultApplicator(ResolverManager.Common.Context.IdeaContext(filterMeta), ModifierManager.Common.Context.IdeaContext());
		}
        [ApplicatorName("Common/MemberLabel/Members/Include/AssetContext")]
        internal static IFilterApplicator Common_MemberLabel_Members_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.MemberLabel.Members.Include());
		}
        [ApplicatorName("Common/MemberLabel/Members/Scopes/Include/ScopeContext")]
        internal static IFilterApplicator Common_MemberLabel_Members_Scopes_Include_ScopeContext(IFilterMeta filterMeta)
		{
			// The ScopeContext and PrimaryScopeContext rules for MemberLabel share
			// Members.Scopes.Include(), and only the resolved context differs.
			return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.MemberLabel.Members.Scopes.Include());
		}
        [ApplicatorName("Common/MemberLabel/Members/Scopes/Include/PrimaryScopeContext")]
        internal static IFilterApplicator Common_MemberLabel_Members_Scopes_Include_PrimaryScopeContext(IFilterMeta filterMeta)
		{
			// This uses the same modifier as the ScopeContext rule above, fed with the primary
			// scope.
			return new DefaultApplicator(ResolverManager.Default.Context.PrimaryScope(filterMeta), ModifierManager.Common.MemberLabel.Members.Scopes.Include());
		}
        [ApplicatorName("Common/Label/Key/Include/AssetContext")]
        internal static IFilterApplicator Common_Label_Key_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Label.Key.Include());
		}
        [ApplicatorName("Common/Team/Scopes/Include/ScopeContext")]
        internal static IFilterApplicator Common_Team_Scopes_Include_ScopeContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Team.Scopes.Include());
		}
 
        /// <summary>
 		///   Include assets that could affect the progress of this context Asset, can be either a Team Room, Team or Whatever
 		///		Filters prior to UI work
 		/// </summary>
        [ApplicatorName("Common/RegressionTest/Scope/Include/AssetContext")]
        internal static IFilterApplicator Common_RegressionTest_Scope_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.RegressionTest.Scope.Include());
		}
        /// <summary>
        /// These RegressionTest rules mirror the Retrospective CheckInactivate and CheckReactivate
        /// rules. Each True/False pair shares one Include() modifier, and only the resolver from
        /// ResolverManager.Common.RegressionTest differs.
        /// </summary>
        [ApplicatorName("Common/RegressionTest/CheckInactivate/True")]
        internal static IFilterApplicator Common_RegressionTest_CheckInactivate_True(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Common.RegressionTest.CheckInactivate.True(filterMeta), ModifierManager.Common.RegressionTest.CheckInactivate.Include());
		}
        /// <summary>
        /// This is the False counterpart, with the same modifier as the True rule above.
        /// </summary>
        [ApplicatorName("Common/RegressionTest/CheckInactivate/False")]
        internal static IFilterApplicator Common_RegressionTest_CheckInactivate_False(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Common.RegressionTest.CheckInactivate.False(filterMeta), ModifierManager.Common.RegressionTest.CheckInactivate.Include());
		}
        /// <summary>
        /// CheckReactivate for RegressionTest uses one shared Include() modifier, and the resolver
        /// picks True or False.
        /// </summary>
        [ApplicatorName("Common/RegressionTest/CheckReactivate/True")]
        internal static IFilterApplicator Common_RegressionTest_CheckReactivate_True(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Common.RegressionTest.CheckReactivate.True(filterMeta), ModifierManager.Common.RegressionTest.CheckReactivate.Include());
		}
        /// <summary>
        /// This is the False counterpart, with the same modifier as the True rule above.
        /// </summary>
        [ApplicatorName("Common/RegressionTest/CheckReactivate/False")]
        internal static IFilterApplicator Common_RegressionTest_CheckReactivate_False(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Common.RegressionTest.CheckReactivate.False(filterMeta), ModifierManager.Common.RegressionTest.CheckReactivate.Include());
		}

        /// <summary>
 		///   List all Scopes in a specific context Scope
 		/// </summary>
        [ApplicatorName("Common/FilterContext/Scope/ScopeContext")]
        internal static IFilterApplicator Common_FilterContext_Scope_ScopeContext(IFilterMeta filterMeta)
		{
			// The key starts with "FilterContext", but the modifier is
			// ModifierManager.Common.Context.Scope(), which is the same Context branch used by the
			// rules above.
			return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Context.Scope());
		}

        /// <summary>
 		///   List the Bundle ChangeSets of this context Asset
 		/// </summary>
        [ApplicatorName("Common/Bundle/ChangeSets/PrimaryWorkitems/Include/AssetContext")]
        internal static IFilterApplicator Common_Bundle_ChangeSets_PrimaryWorkitems_Include_AssetContext(IFilterMeta filterMeta)
		{
			// The key says Bundle, while the modifier branch is named Bundles in the plural. Keep
			// the key string as it is when touching the modifier path.
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Bundles.ChangeSets.PrimaryWorkitems.Include());
		}

        /// <summary>
 		///   List the Bundle ChangeSets of this context Asset
 		/// </summary>
        [ApplicatorName("Common/Delivery/ChangeSets/PrimaryWorkitems/Include/AssetContext")]
        internal static IFilterApplicator Common_Delivery_ChangeSets_PrimaryWorkitems_Include_AssetContext(IFilterMeta filterMeta)
		{
			// The key says Delivery, while the modifier branch is named Deliveries in the plural.
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Deliveries.ChangeSets.PrimaryWorkitems.Include());
		}

        /// <summary>
 		///   List the Primary Workitems of this context Asset
 		/// </summary>
        [ApplicatorName("Common/ChangeSet/PrimaryWorkitems/Include/AssetContext")]
        internal static IFilterApplicator Common_ChangeSet_PrimaryWorkitems_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.ChangeSet.PrimaryWorkitems.Include());
		}

        /// <summary>
 		///   List the ChangeSet BuildRuns of this context Asset
 		/// </summary>
        [ApplicatorName("Common/ChangeSet/BuildRuns/Include/AssetContext")]
        internal static IFilterApplicator Common_ChangeSet_BuildRuns_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.ChangeSet.BuildRuns.Include());
		}

        /// <summary>
 		///   List the BuildRun ChangeSets of this context Asset
 		/// </summary>
        [ApplicatorName("Common/BuildRun/ChangeSets/Include/AssetContext")]
        internal static IFilterApplicator Common_BuildRun_ChangeSets_Include_AssetContext(IFilterMeta filterMeta)
		{
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.BuildRun.ChangeSets.Include());
		}

        /// <summary>
 		///   List the BuildRun PrimaryWorkitems of the BuildRuns ChangeSets for this context Asset
 		/// </summary>
        [ApplicatorName("Common/BuildRun/ChangeSets/PrimaryWorkitems/Include/AssetContext")]
        internal static IFilterApplicator Common_BuildRun_ChangeSets_PrimaryWorkitems_Include_AssetContext(IFilterMeta filterMeta)
		{
			// This chains through the BuildRun's ChangeSets to their PrimaryWorkitems. The context
			// asset is still the one resolved from the page.
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.BuildRun.ChangeSets.PrimaryWorkitems.Include());
		}

        /// <summary>
 		///   Check the BuildRun Build Projects have this context Asset
 		/// </summary>
        [ApplicatorName("Common/BuildRun/BuildProject/Scopes/Include/PrimaryScopeContext")]
        internal static IFilterApplicator Common_BuildRun_BuildProject_Scopes_Include_PrimaryScopeContext(IFilterMeta filterMeta)
		{
			// This resolves the primary scope and applies the Scopes modifier nested under
			// BuildRun.BuildProject.
			return new DefaultApplicator(ResolverManager.Default.Context.PrimaryScope(filterMeta), ModifierManager.Common.BuildRun.BuildProject.Scopes.Include());
		}

        /// <summary>
 		///   List the BuildRuns assets of a context Asset
 		/// </summary>
        [ApplicatorName("Common/BuildRun/Include/AssetContext")]
        internal static IFilterApplicator Common_BuildRun_Include_AssetContext(IFilterMeta filterMeta)
		{
			// The key "Common/BuildRun/Include/AssetContext" has no BuildProject segment, yet it
			// applies BuildRun.BuildProject.Include().
			return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.BuildRun.BuildProject.Include());
		}
	}
}
