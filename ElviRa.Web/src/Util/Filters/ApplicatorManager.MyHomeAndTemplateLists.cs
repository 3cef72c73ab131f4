/*
 * Maps slash-separated filter names for the MyHome lists and the Planning setup and template lists
 * to factory methods, each building a new applicator from the incoming filter metadata. Every
 * method pairs a resolver, which draws a value from filterMeta (a context scope, a member, an
 * asset state, a toggle), with a modifier that says how that value narrows the query: Include,
 * Exclude, NotExists or a closed or archived check. Most methods return a DefaultApplicator; the
 * four Theme filters return a SwitchApplicator that carries a second modifier. The methods share
 * no state and need no call order.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;

namespace ElviRa.Web.Util.Filters
{
	internal static partial class ApplicatorManager
	{
		//Filter Applicators Start.

        [ApplicatorName("MyHome/Themes/ThemesCustomerList/Scope")]
        internal static IFilterApplicator MyHome_Themes_ThemesCustomerList_Scope(IFilterMeta filterMeta)
        {
            // Takes the scope from the context and feeds it to the ChildrenMeAndDown variant of
            // the work-item scope modifier, not the plain Workitem.Scope.Include that the
            // ScopeContext filters below use, so editing one does not affect the other.
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.ChildrenMeAndDown.Include());
        }

        [ApplicatorName("MyHome/Themes/ThemesCustomerList/Customer")]
        internal static IFilterApplicator MyHome_Themes_ThemesCustomerList_Customer(IFilterMeta filterMeta)
        {
            // The value comes from ResolverManager.MyHome.Summary.Owner.New.Member, the same
            // resolver that the CustomerStories Customer, Iterations Owners and the Issues,
            // Requests and Projects Owner filters use; only the modifier differs, here going
            // through the ParentMeAndUp.Theme.Customer path.
            return new DefaultApplicator(ResolverManager.MyHome.Summary.Owner.New.Member(filterMeta), ModifierManager.Common.Workitem.ParentMeAndUp.Theme.Customer.Include());
        }

        [ApplicatorName("MyHome/Themes/ThemesCustomerList/Closed")]
        internal static IFilterApplicator MyHome_Themes_ThemesCustomerList_Closed(IFilterMeta filterMeta)
        {
            // Closed filters hand filterMeta to both halves: the resolver and IncludeClosed each
            // receive it, unlike the parameterless Include() and Exclude() modifiers, which get
            // their value only through the resolver.
            return new DefaultApplicator(ResolverManager.MyHome.Themes.ThemesCustomerList.Closed(filterMeta), ModifierManager.Common.BaseAsset.IncludeClosed(filterMeta));
        }

        [ApplicatorName("MyHome/MySubscriptions/Subscriber")]
        internal static IFilterApplicator MyHome_MySubscriptions_Subscriber(IFilterMeta filterMeta)
        {
            // The Default.Me resolver supplies the value that Subscription.Subscriber.Include
            // matches, so the subscription list follows whatever member that resolver reports from
            // filterMeta.
            return new DefaultApplicator(ResolverManager.Default.Me(filterMeta), ModifierManager.Common.Subscription.Subscriber.Include());
        }

        [ApplicatorName("MyHome/MySubscriptions/AssetState")]
        internal static IFilterApplicator MyHome_MySubscriptions_AssetState(IFilterMeta filterMeta)
        {
            // A Closed resolver paired with Exclude keeps closed assets out; the same
            // Closed-plus-Exclude shape recurs for the Team and Goal lists on BaseAsset.AssetState
            // and for timeboxes on Timebox.State.Code.
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.Subscription.AssetState.Exclude());
        }

        [ApplicatorName("MyHome/Tests/Theme")]
        internal static IFilterApplicator MyHome_Tests_Theme(IFilterMeta filterMeta)
        {
            // SwitchApplicator, used by all four Theme filters, receives a name string that
            // repeats the attribute text, the theme resolver, the Include modifier, Oid.Null.Token
            // and a NotExists modifier as the alternative to Include.
            return new SwitchApplicator("MyHome/Tests/Theme", ResolverManager.MyHome.Tests.Theme(filterMeta), ModifierManager.Common.Workitem.Theme.Include(), Oid.Null.Token, ModifierManager.Common.Workitem.Theme.NotExists());
        }

        [ApplicatorName("MyHome/Tests/Status")]
        internal static IFilterApplicator MyHome_Tests_Status(IFilterMeta filterMeta)
        {
            // Tests are matched on the status of their parent through TaskTest.Parent.Status,
            // while Stories, CustomerStories and Defects match PrimaryWorkitem.Status on the item
            // itself.
            return new DefaultApplicator(ResolverManager.MyHome.Tests.Status(filterMeta), ModifierManager.Common.TaskTest.Parent.Status.Include());
        }

        [ApplicatorName("MyHome/Tests/Closed")]
        internal static IFilterApplicator MyHome_Tests_Closed(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.MyHome.Tests.Closed(filterMeta), ModifierManager.Common.BaseAsset.IncludeClosed(filterMeta));
        }

        [ApplicatorName("MyHome/Tests/ScopeContext")]
        internal static IFilterApplicator MyHome_Tests_ScopeContext(IFilterMeta filterMeta)
        {
            // ScopeContext takes the context scope and includes it with plain
            // Workitem.Scope.Include; the Stories, CustomerStories and Defects lists repeat this
            // exact pair.
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }

        [ApplicatorName("MyHome/Tests/TimeboxActive")]
        internal static IFilterApplicator MyHome_Tests_TimeboxActive(IFilterMeta filterMeta)
        {
            // TimeboxActive matches the Active timebox state through Workitem.Timebox.State.Code,
            // whereas the TimeboxDropdown and Iterations filters use Timebox.State.Code directly;
            // Stories and CustomerStories repeat this filter, Defects has none.
            return new DefaultApplicator(ResolverManager.Default.TimeboxState.Active(filterMeta), ModifierManager.Common.Workitem.Timebox.State.Code.Include());
        }

        [ApplicatorName("MyHome/Stories/Theme")]
        internal static IFilterApplicator MyHome_Stories_Theme(IFilterMeta filterMeta)
        {
            // Same SwitchApplicator shape as the Tests theme filter; only the name string and the
            // Stories theme resolver differ.
            return new SwitchApplicator("MyHome/Stories/Theme", ResolverManager.MyHome.Stories.Theme(filterMeta), ModifierManager.Common.Workitem.Theme.Include(), Oid.Null.Token, ModifierManager.Common.Workitem.Theme.NotExists());
        }

        [ApplicatorName("MyHome/Stories/Status")]
        internal static IFilterApplicator MyHome_Stories_Status(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.MyHome.Stories.Status(filterMeta), ModifierManager.Common.PrimaryWorkitem.Status.Include());
        }

        [ApplicatorName("MyHome/Stories/Closed")]
        internal static IFilterApplicator MyHome_Stories_Closed(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.MyHome.Stories.Closed(filterMeta), ModifierManager.Common.BaseAsset.IncludeClosed(filterMeta));
        }

        [ApplicatorName("MyHome/Stories/ScopeContext")]
        internal static IFilterApplicator MyHome_Stories_ScopeContext(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }

        [ApplicatorName("MyHome/Stories/TimeboxActive")]
        internal static IFilterApplicator MyHome_Stories_TimeboxActive(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.TimeboxState.Active(filterMeta), ModifierManager.Common.Workitem.Timebox.State.Code.Include());
        }

        [ApplicatorName("MyHome/CustomerStories/Theme")]
        internal static IFilterApplicator MyHome_CustomerStories_Theme(IFilterMeta filterMeta)
        {
            return new SwitchApplicator("MyHome/CustomerStories/Theme", ResolverManager.MyHome.CustomerStories.Theme(filterMeta), ModifierManager.Common.Workitem.Theme.Include(), Oid.Null.Token, ModifierManager.Common.Workitem.Theme.NotExists());
        }

        [ApplicatorName("MyHome/CustomerStories/Status")]
        internal static IFilterApplicator MyHome_CustomerStories_Status(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.MyHome.CustomerStories.Status(filterMeta), ModifierManager.Common.PrimaryWorkitem.Status.Include());
        }

        [ApplicatorName("MyHome/CustomerStories/Customer")]
        internal static IFilterApplicator MyHome_CustomerStories_Customer(IFilterMeta filterMeta)
        {
            // Reuses the shared owner-member resolver but matches it on Story.Customer directly,
            // where the Themes customer list goes through ParentMeAndUp.Theme.Customer.
            return new DefaultApplicator(ResolverManager.MyHome.Summary.Owner.New.Member(filterMeta), ModifierManager.Common.Story.Customer.Include());
        }

        [ApplicatorName("MyHome/CustomerStories/Closed")]
        internal static IFilterApplicator MyHome_CustomerStories_Closed(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.MyHome.CustomerStories.Closed(filterMeta), ModifierManager.Common.BaseAsset.IncludeClosed(filterMeta));
        }

        [ApplicatorName("MyHome/CustomerStories/ScopeContext")]
        internal static IFilterApplicator MyHome_CustomerStories_ScopeContext(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }

        [ApplicatorName("MyHome/CustomerStories/TimeboxActive")]
        internal static IFilterApplicator MyHome_CustomerStories_TimeboxActive(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.TimeboxState.Active(filterMeta), ModifierManager.Common.Workitem.Timebox.State.Code.Include());
        }

        [ApplicatorName("MyHome/Defects/TimeboxDropdown/AssetState")]
        internal static IFilterApplicator MyHome_Defects_TimeboxDropdown_AssetState(IFilterMeta filterMeta)
        {
            // Keeps closed timeboxes out of the defect timebox dropdown by excluding the Closed
            // timebox state on Timebox.State.Code; Iterations/AssetState is the identical pair.
            return new DefaultApplicator(ResolverManager.Default.TimeboxState.Closed(filterMeta), ModifierManager.Common.Timebox.State.Code.Exclude());
        }

        [ApplicatorName("MyHome/Defects/TimeboxDropdown/Closed")]
        internal static IFilterApplicator MyHome_Defects_TimeboxDropdown_Closed(IFilterMeta filterMeta)
        {
            // The dropdown's closed value comes from the same Defects Closed resolver that the
            // Defects Closed list filter uses, but it goes through Timebox.State.Code.CheckClosed
            // with filterMeta rather than BaseAsset.IncludeClosed, so one resolver value acts on
            // timeboxes here and on defects below.
            return new DefaultApplicator(ResolverManager.MyHome.Defects.Closed(filterMeta), ModifierManager.Common.Timebox.State.Code.CheckClosed(filterMeta));
        }

        [ApplicatorName("MyHome/Defects/Timebox")]
        internal static IFilterApplicator MyHome_Defects_Timebox(IFilterMeta filterMeta)
        {
            // The timebox value from the Defects resolver is included through Workitem.Timebox,
            // separately from the dropdown filters that shape the timebox choices themselves.
            return new DefaultApplicator(ResolverManager.MyHome.Defects.Timebox(filterMeta), ModifierManager.Common.Workitem.Timebox.Include());
        }

        [ApplicatorName("MyHome/Defects/Theme")]
        internal static IFilterApplicator MyHome_Defects_Theme(IFilterMeta filterMeta)
        {
            // Fourth SwitchApplicator; the defect list is the only one here that has both a Theme
            // switch and a Timebox include.
            return new SwitchApplicator("MyHome/Defects/Theme", ResolverManager.MyHome.Defects.Theme(filterMeta), ModifierManager.Common.Workitem.Theme.Include(), Oid.Null.Token, ModifierManager.Common.Workitem.Theme.NotExists());
        }

        [ApplicatorName("MyHome/Defects/Status")]
        internal static IFilterApplicator MyHome_Defects_Status(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.MyHome.Defects.Status(filterMeta), ModifierManager.Common.PrimaryWorkitem.Status.Include());
        }

        [ApplicatorName("MyHome/Defects/Closed")]
        internal static IFilterApplicator MyHome_Defects_Closed(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.MyHome.Defects.Closed(filterMeta), ModifierManager.Common.BaseAsset.IncludeClosed(filterMeta));
        }

        [ApplicatorName("MyHome/Defects/ScopeContext")]
        internal static IFilterApplicator MyHome_Defects_ScopeContext(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }

        [ApplicatorName("MyHome/Iterations/Owners")]
        internal static IFilterApplicator MyHome_Iterations_Owners(IFilterMeta filterMeta)
        {
            // Owner filters for Iterations, Issues, Requests and Projects all reuse the
            // Summary.Owner.New.Member resolver and differ only in the modifier's asset path, here
            // Timebox.Owner.
            return new DefaultApplicator(ResolverManager.MyHome.Summary.Owner.New.Member(filterMeta), ModifierManager.Common.Timebox.Owner.Include());
        }

        [ApplicatorName("MyHome/Iterations/Closed")]
        internal static IFilterApplicator MyHome_Iterations_Closed(IFilterMeta filterMeta)
        {
            // Iterations use their own Closed resolver with the timebox CheckClosed modifier,
            // which also takes filterMeta, matching the Defects dropdown pattern.
            return new DefaultApplicator(ResolverManager.MyHome.Iterations.Closed(filterMeta), ModifierManager.Common.Timebox.State.Code.CheckClosed(filterMeta));
        }

        [ApplicatorName("MyHome/Iterations/AssetState")]
        internal static IFilterApplicator MyHome_Iterations_AssetState(IFilterMeta filterMeta)
        {
            // Identical pair to the Defects TimeboxDropdown AssetState filter: Closed timebox
            // state excluded on Timebox.State.Code.
            return new DefaultApplicator(ResolverManager.Default.TimeboxState.Closed(filterMeta), ModifierManager.Common.Timebox.State.Code.Exclude());
        }

        [ApplicatorName("MyHome/Issues/Owner")]
        internal static IFilterApplicator MyHome_Issues_Owner(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.MyHome.Summary.Owner.New.Member(filterMeta), ModifierManager.Common.Issue.Owner.Include());
        }

        [ApplicatorName("MyHome/Issues/Closed")]
        internal static IFilterApplicator MyHome_Issues_Closed(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.MyHome.Issues.Closed(filterMeta), ModifierManager.Common.BaseAsset.IncludeClosed(filterMeta));
        }

        [ApplicatorName("MyHome/Issues/Team")]
        internal static IFilterApplicator MyHome_Issues_Team(IFilterMeta filterMeta)
        {
            // Issues are the only MyHome list here with a Team filter, taking the value from the
            // Issues resolver and matching it on Issue.Team.
            return new DefaultApplicator(ResolverManager.MyHome.Issues.Team(filterMeta), ModifierManager.Common.Issue.Team.Include());
        }

        [ApplicatorName("MyHome/Issues/ScopeContext")]
        internal static IFilterApplicator MyHome_Issues_ScopeContext(IFilterMeta filterMeta)
        {
            // Issue and Request scope filters use their own Scope modifiers rather than
            // Workitem.Scope, while sharing the same context-scope resolver.
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Issue.Scope.Include());
        }

        [ApplicatorName("MyHome/Requests/Owner")]
        internal static IFilterApplicator MyHome_Requests_Owner(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.MyHome.Summary.Owner.New.Member(filterMeta), ModifierManager.Common.Request.Owner.Include());
        }

        [ApplicatorName("MyHome/Requests/Closed")]
        internal static IFilterApplicator MyHome_Requests_Closed(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.MyHome.Requests.Closed(filterMeta), ModifierManager.Common.BaseAsset.IncludeClosed(filterMeta));
        }

        [ApplicatorName("MyHome/Requests/ScopeContext")]
        internal static IFilterApplicator MyHome_Requests_ScopeContext(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Request.Scope.Include());
        }

        [ApplicatorName("MyHome/Projects/Owner")]
        internal static IFilterApplicator MyHome_Projects_Owner(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.MyHome.Summary.Owner.New.Member(filterMeta), ModifierManager.Common.Scope.Owner.Include());
        }

        [ApplicatorName("MyHome/Projects/ParentMeAndUp/PrimaryScopeContext")]
        internal static IFilterApplicator MyHome_Projects_ParentMeAndUp_PrimaryScopeContext(IFilterMeta filterMeta)
        {
            // Reads PrimaryScope from the context, not Scope, and applies the ParentMeAndUp
            // modifier on Scope; the Goal list below also reads PrimaryScope but pairs it with
            // ChildrenMeAndDown.
            return new DefaultApplicator(ResolverManager.Default.Context.PrimaryScope(filterMeta), ModifierManager.Common.Scope.ParentMeAndUp.Include());
        }

        [ApplicatorName("MyHome/Projects/ShowClosed")]
        internal static IFilterApplicator MyHome_Projects_ShowClosed(IFilterMeta filterMeta)
        {
            // The resolver is named ShowClosed rather than Closed, yet it feeds the same
            // BaseAsset.IncludeClosed modifier with filterMeta as the other closed toggles.
            return new DefaultApplicator(ResolverManager.MyHome.Projects.ShowClosed(filterMeta), ModifierManager.Common.BaseAsset.IncludeClosed(filterMeta));
        }

        [ApplicatorName("MyHome/Projects/PlanningLevel")]
        internal static IFilterApplicator MyHome_Projects_PlanningLevel(IFilterMeta filterMeta)
        {
            // The planning level from the Projects resolver is included on Scope.PlanningLevel.
            return new DefaultApplicator(ResolverManager.MyHome.Projects.PlanningLevel(filterMeta), ModifierManager.Common.Scope.PlanningLevel.Include());
        }

        [ApplicatorName("MyHome/MessageReceipts/Closed")]
        internal static IFilterApplicator MyHome_MessageReceipts_Closed(IFilterMeta filterMeta)
        {
            // Message receipts use CheckArchived with filterMeta instead of a closed check, so the
            // Closed resolver here drives an archived test.
            return new DefaultApplicator(ResolverManager.MyHome.MessageReceipts.Closed(filterMeta), ModifierManager.Common.MessageReceipt.CheckArchived(filterMeta));
        }

        [ApplicatorName("Planning/Setup/TeamList/Default/Scope")]
        internal static IFilterApplicator Planning_Setup_TeamList_Default_Scope(IFilterMeta filterMeta)
        {
            // Team lists match the context scope against Team.Scopes rather than a single Scope
            // member as the work-item filters do.
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Team.Scopes.Include());
        }

        [ApplicatorName("Planning/Setup/TeamList/Default/NotClosed")]
        internal static IFilterApplicator Planning_Setup_TeamList_Default_NotClosed(IFilterMeta filterMeta)
        {
            // Excludes closed teams on the BaseAsset.AssetState path, where the subscription
            // filter above uses Subscription.AssetState with the same Closed resolver.
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("Planning/ProductPlanning/StoryTemplateList/Default/TemplateAssetState")]
        internal static IFilterApplicator Planning_ProductPlanning_StoryTemplateList_Default_TemplateAssetState(IFilterMeta filterMeta)
        {
            // Every TemplateAssetState filter in this file, default or sub-query, includes the
            // Template asset state on BaseAsset.AssetState, so each template list narrows to that
            // state.
            return new DefaultApplicator(ResolverManager.Default.AssetState.Template(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Include());
        }

        [ApplicatorName("Planning/ProductPlanning/StoryTemplateList/Default/NotSuperTemplateAssetState")]
        internal static IFilterApplicator Planning_ProductPlanning_StoryTemplateList_Default_NotSuperTemplateAssetState(IFilterMeta filterMeta)
        {
            // The not-super-template rule is written as an include of the NullOrOpenOrClosed set
            // on Workitem.SuperAssetState, so an item passes only when its super asset state falls
            // in that set; states outside it are dropped without being named.
            return new DefaultApplicator(ResolverManager.Default.AssetState.NullOrOpenOrClosed(filterMeta), ModifierManager.Common.Workitem.SuperAssetState.Include());
        }

        [ApplicatorName("Planning/ProductPlanning/StoryTemplateList/Filter/Scope")]
        internal static IFilterApplicator Planning_ProductPlanning_StoryTemplateList_Filter_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }

        [ApplicatorName("Planning/ProductPlanning/StoryTemplateList/SubQuery/Default/AssetType")]
        internal static IFilterApplicator Planning_ProductPlanning_StoryTemplateList_SubQuery_Default_AssetType(IFilterMeta filterMeta)
        {
            // Story and Defect template sub-queries both resolve the asset type through
            // MultiValue.TaskTest, while the Epic sub-query uses the single-value AssetType.Test
            // resolver.
            return new DefaultApplicator(ResolverManager.Default.AssetType.MultiValue.TaskTest(filterMeta), ModifierManager.Common.Workitem.AssetType.Include());
        }

        [ApplicatorName("Planning/ProductPlanning/StoryTemplateList/SubQuery/Default/TemplateAssetState")]
        internal static IFilterApplicator Planning_ProductPlanning_StoryTemplateList_SubQuery_Default_TemplateAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Template(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Include());
        }

        [ApplicatorName("Planning/ProductPlanning/DefectTemplateList/Default/TemplateAssetState")]
        internal static IFilterApplicator Planning_ProductPlanning_DefectTemplateList_Default_TemplateAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Template(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Include());
        }

        [ApplicatorName("Planning/ProductPlanning/DefectTemplateList/Filter/Scope")]
        internal static IFilterApplicator Planning_ProductPlanning_DefectTemplateList_Filter_Scope(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Workitem.Scope.Include());
        }

        [ApplicatorName("Planning/ProductPlanning/DefectTemplateList/SubQuery/Default/AssetType")]
        internal static IFilterApplicator Planning_ProductPlanning_DefectTemplateList_SubQuery_Default_AssetType(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetType.MultiValue.TaskTest(filterMeta), ModifierManager.Common.Workitem.AssetType.Include());
        }

        [ApplicatorName("Planning/ProductPlanning/DefectTemplateList/SubQuery/Default/TemplateAssetState")]
        internal static IFilterApplicator Planning_ProductPlanning_DefectTemplateList_SubQuery_Default_TemplateAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Template(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Include());
        }

        [ApplicatorName("Planning/ProductPlanning/EpicTemplateList/Default/TemplateAssetState")]
        internal static IFilterApplicator Planning_ProductPlanning_EpicTemplateList_Default_TemplateAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Template(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Include());
        }

        [ApplicatorName("Planning/ProductPlanning/EpicTemplateList/Filter/Scope")]
        internal static IFilterApplicator Planning_ProductPlanning_EpicTemplateList_Filter_Scope(IFilterMeta filterMeta)
        {
            // Unlike the Story and Defect template scope filters, which use
            // Workitem.Scope.Include, the Epic one applies Context.Scope() from the Context
            // modifier group.
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Context.Scope());
        }

        [ApplicatorName("Planning/ProductPlanning/EpicTemplateList/QuickAdd/Context/ContextOid")]
        internal static IFilterApplicator Planning_ProductPlanning_EpicTemplateList_QuickAdd_Context_ContextOid(IFilterMeta filterMeta)
        {
            // QuickAdd takes the context asset, not a scope, and hands it to Context.ContextOid.
            return new DefaultApplicator(ResolverManager.Default.Context.Asset(filterMeta), ModifierManager.Common.Context.ContextOid());
        }

        [ApplicatorName("Planning/ProductPlanning/EpicTemplateList/SubQuery/Default/AssetType")]
        internal static IFilterApplicator Planning_ProductPlanning_EpicTemplateList_SubQuery_Default_AssetType(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetType.Test(filterMeta), ModifierManager.Common.Workitem.AssetType.Include());
        }

        [ApplicatorName("Planning/ProductPlanning/EpicTemplateList/SubQuery/Default/TemplateAssetState")]
        internal static IFilterApplicator Planning_ProductPlanning_EpicTemplateList_SubQuery_Default_TemplateAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Template(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Include());
        }

        [ApplicatorName("Planning/ProductPlanning/RequestTemplateList/Default/TemplateAssetState")]
        internal static IFilterApplicator Planning_ProductPlanning_RequestTemplateList_Default_TemplateAssetState(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Template(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Include());
        }

        [ApplicatorName("Planning/ProductPlanning/RequestTemplateList/Filter/Scope")]
        internal static IFilterApplicator Planning_ProductPlanning_RequestTemplateList_Filter_Scope(IFilterMeta filterMeta)
        {
            // Request templates match scope through Request.Scope, the same modifier the MyHome
            // Requests ScopeContext filter uses.
            return new DefaultApplicator(ResolverManager.Default.Context.Scope(filterMeta), ModifierManager.Common.Request.Scope.Include());
        }

        [ApplicatorName("Planning/ProductPlanning/GoalList/Default/Scope")]
        internal static IFilterApplicator Planning_ProductPlanning_GoalList_Default_Scope(IFilterMeta filterMeta)
        {
            // Goals read PrimaryScope and include it through Goal.Scope.ChildrenMeAndDown, the
            // goal counterpart of the Themes customer list scope filter.
            return new DefaultApplicator(ResolverManager.Default.Context.PrimaryScope(filterMeta), ModifierManager.Common.Goal.Scope.ChildrenMeAndDown.Include());
        }

        [ApplicatorName("Planning/ProductPlanning/GoalList/Default/NotDead")]
        internal static IFilterApplicator Planning_ProductPlanning_GoalList_Default_NotDead(IFilterMeta filterMeta)
        {
            // NotDead and NotClosed each exclude one asset state on BaseAsset.AssetState, so a
            // goal list applying both keeps out dead and closed goals.
            return new DefaultApplicator(ResolverManager.Default.AssetState.Dead(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("Planning/ProductPlanning/GoalList/Default/NotClosed")]
        internal static IFilterApplicator Planning_ProductPlanning_GoalList_Default_NotClosed(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(ResolverManager.Default.AssetState.Closed(filterMeta), ModifierManager.Common.BaseAsset.AssetState.Exclude());
        }

        [ApplicatorName("Planning/ProductPlanning/GoalList/Filter/Inactive")]
        internal static IFilterApplicator Planning_ProductPlanning_GoalList_Filter_Inactive(IFilterMeta filterMeta)
        {
            // Inactive is the only Planning filter whose resolver comes from its own path,
            // Planning.ProductPlanning.GoalList.Filter, rather than ResolverManager.Default, and
            // it applies BaseAsset.AssetState.CheckClosed with filterMeta.
            return new DefaultApplicator(ResolverManager.Planning.ProductPlanning.GoalList.Filter.Inactive(filterMeta), ModifierManager.Common.BaseAsset.AssetState.CheckClosed(filterMeta));
        }

			//Filter Applicators End.
	}
}
