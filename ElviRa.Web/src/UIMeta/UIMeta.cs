/*
 * Declares the entity interfaces, each marked [Entity], that describe the web UI: pages, menu and
 * action items, predicates, queries, report and dashboard definitions, release forecasts, sidebar
 * entries and per-user settings. Members with only a getter cannot be assigned through the
 * interface, while get-set members can. Collections are Vector or Index members. [Reciprocal]
 * names the matching list on the other side of a relation, and [IndexBy] names the member of the
 * element type that keys an Index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using ElviRa.EntityStorage;
using ElviRa.Meta;
using ElviRa.Web.MetaRender;
using ElviRa.Web.MetaControllers;
using ElviRa.Web.Util;
using ElviRa.Profile;
using System.Web;
using ElviRa.AgileAnalytics.Integration;
using ElviRa.Domain;
using ElviRa.Web.Gadgets;

namespace ElviRa.Web.UIMeta
{
	using ElviRa.Web.Util.Localization;

	[Entity]
	public interface NavigationActionItem
		: ActionItem, IVisibleEntity
	{
		String Link { get; set; }
	}

	/// <summary>
	/// Holds the project, schedule and program choices as strings rather than object references,
	/// plus two flags and a creation time; UserSettingsCustomization.RecentFilters keeps a list of
	/// these.
	/// </summary>
	[Entity]
	public interface NavigationFilter
		: IEntity
	{
		string ProjectOidToken { get; set; }

		string ScheduleOidToken { get; set; }

		string ProgramOidToken { get; set; }

		bool SingleLevelProject { get; set; }

		bool IncludeClosedProject { get; set; }

		DateTime Created { get; set; }
	}

	/// <summary>
	/// Carries only the set of privileges it needs, unlike SecurityPredicate, which holds both
	/// rights and privileges.
	/// </summary>
	[Entity]
	public interface NeedAllPrivilegesPredicate
		: Predicate
	{
		PrivilegesCollection NeededPrivileges { get; set; }
	}

	/// <summary>
	/// All members are get-only except FilterValues, so filter state is the one part that can be
	/// written through this interface.
	/// </summary>
	[Entity]
	public interface NewDashboardEntity
		: IceNineEntity
	{
		String DashboardName { get; }

		String DashboardType { get; }

		Vector<String> Grids { get; }

		String GridStyle { get; }
		
		Boolean AutoRun { get; }
		String FilterValues { get; set; }
	}

	[Entity]
	public interface NewReportEntity
		: IceNineEntity
	{
		String ReportName { get; set; }
		String ReportType { get; set; }
		String ReportId { get; set; }
		String FilterValues { get; set; }
		String Settings { get; set; }
	}

	/// <summary>
	/// Wraps a single get-only Predicate, and the ShortHand attribute names that same member.
	/// </summary>
	[Entity]
	[ShortHand("Predicate")]
	public interface NotPredicate
		: Predicate
	{
		Predicate Predicate { get; }
	}

	/// <summary>
	/// Steps is a Vector of Overview, so an overview can nest further overviews to any depth, each
	/// with its own link, help text and validity predicate.
	/// </summary>
	[Entity]
	public interface Overview
		: IEntity
	{
		Vector<Overview> Steps { get; }
		String Link { get; set; }
		String Help { get; set; }
		Predicate IsValidIf { get; set; }
	}

	[Entity]
	public interface Page
		: MenuItem, IVisibleEntity
	{
		PageLayout Layout { get; }
		String Concept { get; }
		Boolean IsPopup { get; }
		Boolean HasPrintOption { get; }
		DisplayMode DisplayMode { get; }
		Menu Reports { get; }
	}

	/// <summary>
	/// PageID is marked Indexable and is the key named by [IndexBy("PageID")] on
	/// UserSettingsCustomization.PageClicks; Count and LastTimeUtc are settable.
	/// </summary>
	[Entity]
	public interface PageClicks
		: IEntity
	{
		[Indexable]
		String PageID { get; set; }
		Int32 Count { get; set; }
		DateTime LastTimeUtc { get; set; }
	}

	[Entity]
	public interface PageVisit
		: IEntity
	{
		DateTime LastTimeUtc { get; set; }
	}

	[Entity]
	public interface PendingFilter
		: IEntity
	{
		String Value { get; set; }
	}

	[Entity]
	public interface PopupActionItem
		: ActionItem, IVisibleEntity
	{
		String Control { get; set; }
	}

	[Entity]
	public interface PopupEditMenuItem
		: MenuItem, IVisibleEntity
	{
		AssetTypeQuery OidQuery { get; set; }
	}

    [Entity]
    public interface ProjectedVelocityCalculation
	    : ReleaseForecastEntryCalculation
    {
		Vector<string> StoryQueryFilters { get; }
    }

	[Entity]
	public interface ProjectedVelocityCalculationCustomization
		: IEntity
	{
		VelocityCalculationMode VelocityCalculationMode { get; set; }
		Int32 Periods { get; set; }
	}

	[Entity]
	public interface Query
		: IEntity
	{
		String Filter2Token { get; set; }
		Vector<String> FilterApplicators { get; }
	}

	[Entity]
	public interface QueryCountPredicate
		: Predicate
	{
		Query Query { get; set; }
		Int32 Value { get; set; }
	}

	[Entity]
	public interface QuickAddActionItem
		: ActionItem, IVisibleEntity
	{
		String AssetType { get; }
	}

	[Entity]
	public interface QuickAddPopupActionItem
		: ActionItem, IVisibleEntity
	{
		String WidgetPath { get; }
	}

	[Entity]
	public interface RedirectToIceNinePage
		: Page
	{
		String Controller { get; }
		String Action { get; }
	}

	/// <summary>
	/// Holds one remaining-estimate and one projected-velocity calculation; each of those inherits
	/// a settable Forecast member that can point back here.
	/// </summary>
	[Entity]
	public interface ReleaseForecast
		: IEntity
	{
		Vector<String> QueryApplicators { get; }
		RemainingEstimateCalculation RemainingEstimate { get; set; }
		ProjectedVelocityCalculation ProjectedVelocity { get; set; }
		Vector<Color> Colors { get; }
	}

    [Entity]
	public interface ReleaseForecastCustomization
		: IEntity
	{
		Decimal RemainingEstimate { get; set; }
		Decimal ProjectedVelocity { get; set; }
		DateTime StartDate { get; set; }
		Duration PeriodLength { get; set; }
	}

	[Entity]
	public interface ReleaseForecastEntryCalculation
		: IEntity
	{
		String FilterTitle { get; set; }
		ReleaseForecast Forecast { get; set; }
		String FilterGadgetPath { get; set; }
	}

	[Entity]
	public interface RemainingEstimateCalculation
		: ReleaseForecastEntryCalculation
	{
		Vector<string> StoryQueryFilters { get; }
	}

	/// <summary>
	/// Overviews names Categories as its reciprocal, and ReportOverview.Categories names Overviews,
	/// so the two lists are declared as the two sides of one relation; IReportCategory and
	/// IReportOverview carry the matching add and remove calls.
	/// </summary>
	[Entity]
	public interface ReportCategory
		: BaseDomainObject
	{
		Vector<ReportPage> ReportPages { get; }
		[Reciprocal("Categories")]
		Vector<ReportOverview> Overviews { get; }
	}

	[Entity]
	public interface ReportFilter
		: IEntity
	{
		Vector<String> FilterItems { get; }

		Boolean Floating { get; }
	}

	[Entity]
	public interface ReportFilterInstance
		: IFilterResolverContainer
	{
		String ReportFilterID { get; set; }
	}

	[Entity]
	public interface ReportMenuItem
		: MenuItem, IVisibleEntity
	{
		String Report { get; }
		Boolean IsRedux { get; }
		Boolean ApplyInlineDefaults { get; }
	}

	[Entity]
	public interface ReportOverview
		: IEntity
	{
		[Reciprocal("Overviews")]
		Vector<ReportCategory> Categories { get; }
		IEntity Analytics { get; }
	}

	[Entity]
	public interface ReportPage
		: Page
	{
		String ShortTitle { get; set; }
	}

	/// <summary>
	/// Parameters is an Index of RequestParameter keyed by each parameter's Key, which
	/// RequestParameter marks Indexable and for which IRequestParameter exposes a KeyChange event.
	/// </summary>
	[Entity]
	public interface Request
		: IEntity
	{
		[IndexBy("Key")]
		Index<RequestParameter, String> Parameters { get; }
	}

	/// <summary>
	/// Value is typed Object, so readers must cast it to whatever type was stored.
	/// </summary>
	[Entity]
	public interface RequestParameter
		: IEntity
	{
		[Indexable]
		String Key { get; set; }
		Object Value { get; set; }
	}

	[Entity]
	public interface RoomsMenu
		: Menu
	{
		bool HideTeamRooms { get;  }
		bool HidePlanningRooms { get; }
	}

	[Entity]
	public interface RootRelationQuery
		: Query
	{
		String RelationToken { get; set; }
	}

	[Entity]
	public interface SecurityPredicate
		: Predicate
	{
		RightsCollection NeededRights { get; set; }
		PrivilegesCollection NeededPrivileges { get; set; }
	}

	/// <summary>
	/// The three Sidebar entities share the same bases and differ in what Entity points at: an
	/// IEntity here, an IceNineEntity for the MVC action, and a MenuItem for the link.
	/// </summary>
	[Entity]
	public interface SidebarDrawerEntity
		: SidebarEntity, MenuItem, IVisibleEntity
	{
		IEntity Entity { get; }
	}

	[Entity]
	public interface SidebarDrawerMvcAction
		: SidebarEntity, MenuItem, IVisibleEntity
	{
		IceNineEntity Entity { get; }
	}

	[Entity]
	public interface SidebarLinkEntity
		: SidebarEntity, MenuItem, IVisibleEntity
	{
		MenuItem Entity { get; }
		DisplayMode LinkDisplayMode { get; }
	}

	[Entity]
	public interface SubscriptionFilterTerm
		: IEntity
	{
		IAttributeDefinition AttributeDefinition { get; }
	}

	/// <summary>
	/// Mapping is keyed by the EventDefinition member of each EventDefinitionMapping, for which
	/// IEventDefinitionMapping exposes a change event.
	/// </summary>
	[Entity]
	public interface SubscriptionInfo
		: IEntity
	{
		[IndexBy("EventDefinition")]
		Index<EventDefinitionMapping, IEventDefinition> Mapping { get; }
	}

	[Entity]
	public interface SwitchMenu
		: IEntity
	{
		Vector<Menu> Candidates { get; }
	}

	/// <summary>
	/// ShortHand names both GadgetType and Parameters; Parameters is a non-generic IDictionary, so
	/// its keys and values are untyped.
	/// </summary>
	[Entity]
	[ShortHand("GadgetType", "Parameters")]
	public interface TypedGadget
		: IEntity
	{
		String GadgetType { get; set; }
		IDictionary Parameters { get; }
	}

	/// <summary>
	/// Get-only counterpart to UserSettingsCustomization; both carry SelectedPage, which only the
	/// customization can set.
	/// </summary>
	[Entity]
	public interface UserSettings
		: IEntity
	{
		String SelectedPage { get; }
		Int32 MaxReportPageVisitCount { get; }
	}

	/// <summary>
	/// Most flags are bool? and can be null as well as true or false, so readers must handle null;
	/// UseClassicEpicTree and ShowPlanned are plain bool.
	/// </summary>
	[Entity]
	public interface UserSettingsCustomization
		: IEntity
	{
		String SelectedPage { get; set; }
		Vector<PageVisit> ReportPageVisits { get; }
		Oid LastVisitedLink { get; set; }
		bool? NotificationIconEnabled { get; set; }
		bool? SendConversationEmails { get; set; }
		bool? ToasterEnabled { get; set; }
		Vector<Oid> ExpandedIterationBuckets { get; }
		bool? IsSidebarCollapsed { get; set; }
		Vector<NavigationFilter> RecentFilters { get; }
		bool? ShowProjectPath { get; set; }
		bool? UseDarkTheme { get; set; }
		bool? SuperSearchEnabled { get; set; }
		bool? AIMEnabled { get; set; }
		String ExperimentalFeatures { get; set; }
		String FontFamily { get; set; }
		String FontSize { get; set; }
		bool? ShowSubmenu { get; set; }
		bool? HasVisitedTeamRoom { get; set; }
		bool? HasVisitedPlanningRoom { get; set; }
		String RecentStream { get; set; }
		bool UseClassicEpicTree { get; set; }
		[IndexBy("PageID")]
		Index<PageClicks, String> PageClicks { get; }
		String SelectedEpicCategory { get; set; }
		String SelectedEpicOwnerFilter { get; set; }
		bool ShowPlanned { get; set; }
	}

	[Entity]
	public interface WidgetPage
		: Page
	{
		String Contents { get; set; }
	}
}
