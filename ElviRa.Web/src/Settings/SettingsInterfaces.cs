/*
 * Declare the typed settings that UI parts read, covering gadgets, grids, boards, filters,
 * queries, action menus, detail views, summaries and system config. Most of these interfaces
 * derive from ISettings, directly or through IStubSettings, so each carries a ProfilePath, a Value
 * and an Update that takes a dictionary. Settings nest into a tree: a grid exposes its query,
 * filter, layout, expander and quick-add links as further settings objects. Lists of children use
 * collection types such as ActionLinkSettingsChildEnum or ColumnLayoutSettingsSelfEnum. Most
 * members are read-only, and the few with setters are the values code can change on an existing
 * settings object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using Newtonsoft.Json;
using ElviRa.Web.Util;
using ColumnedMenu = ElviRa.Web.UIMeta.ColumnedMenu;
using System.Collections.Specialized;

namespace ElviRa.Web.Settings;

/// <summary>
/// Adds VisibleIf and SyncChannel strings to ISettings, and is the base that most gadget-level
/// settings below extend.
/// </summary>
public interface IStubSettings : ISettings
{
    string VisibleIf { get; }
    string SyncChannel { get; }
}

/// <summary>
/// ColumnList is a single string while ViewOnlyColumnList is a StringList, so the two column lists
/// are read in different forms.
/// </summary>
public interface IDetailPaneSettings : ISettings
{
    string Visible { get; }
    string ColumnList { get; }
    StringList ViewOnlyColumnList { get; }
}

public interface IDetailTitleSettings : IStubSettings
{
    string ContextOid { get; }
    string Icon { get; }
}

/// <summary>
/// IsExpanded has a setter, so the expanded state can be written back, and it is typed as a string,
/// not a bool.
/// </summary>
public interface IExpanderSettings : IStubSettings
{
    string IsExpanded { get; set; }
}

/// <summary>
/// Common base for gadget settings, extended by boards, context lists, summary tables, detail
/// views, filterable and meta adapter gadgets. Refresher is a bool while TitleBarVisible is a
/// string.
/// </summary>
public interface IBaseGadgetSettings : IStubSettings
{
    string TitleBarVisible { get; }
    IExpanderSettings Expander { get; }
    OnTopicSettingsSelfEnum OnTopics { get; }
    bool Refresher { get; }
}

public interface IBaseFilterSettings : ISettings
{
    IEnumerable<string> FilterItems { get; }
}

/// <summary>
/// Boards carry two filter settings of the same type, Filter and NewFilter, plus the query they run
/// and a list of group-by filter names.
/// </summary>
public interface IBoardGadgetBaseSettings : IBaseGadgetSettings
{
    IFilterSettings Filter { get; }
    string Title { get; }
    IFilterSettings NewFilter { get; }
    IQuerySettings Query { get; }
    IEnumerable<string> GroupByFilter { get; }
    bool FilterCoupledWithBoard { get; }
}

/// <summary>
/// A string-to-string lookup by key that does not derive from ISettings. ITaskTestBoardSettings
/// exposes one as Widths.
/// </summary>
public interface IDictionarySettings
{
    string this[string key] { get; set; }
}

/// <summary>
/// Derives from IStubSettings, not IBaseFilterSettings, so unlike IFilterSettings it has no
/// FilterItems of its own.
/// </summary>
public interface IStandaloneFilterSettings : IStubSettings
{
    IFilterSettings NewFilter { get; }
    IQuerySettings Query { get; }
    bool AutoApply { get; }
}

public interface IEpicBoardSettings : IBoardGadgetBaseSettings
{
    string ColumnQueryCategoryApplicator { get; }
}

/// <summary>
/// The story and request boards declare no settings beyond the board ones.
/// </summary>
public interface IStoryBoardSettings : IBoardGadgetBaseSettings
{
}

public interface IRequestBoardSettings : IBoardGadgetBaseSettings
{
}

/// <summary>
/// Settings with no keys of their own.
/// </summary>
public interface INullSettings : ISettings
{
}

/// <summary>
/// SelectedMyFilterResolverKey is the only writable member. ShowFind and ShowMyFilter are strings,
/// while ShowSavedViews and ShowMoreFilter are bools.
/// </summary>
public interface IFilterSettings : IBaseFilterSettings
{
    string SelectedMyFilterResolverKey { get; set; }
    string ShowFind { get; }
    string ShowMyFilter { get; }
    bool ShowSavedViews { get; }
    bool CanShareSavedView { get; }
    bool AutoCollapse { get; }
    bool ShowMoreFilter { get; }
    string PromotedMoreFilters { get; }
    IExpanderSettings Expander { get; }
    bool AlwaysExpanded { get; }
    string ClassName { get; }
    bool UseJSONRefresh { get; }
}

/// <summary>
/// The largest settings set, covering a grid's query, layout, paging, sorting, dragging, export,
/// quick-add links and action menus. MajorSort, SortOrder, NotFlixRankBy, SelectAssetContext,
/// UserDefinedSort and UseStickyActionBar have setters, so sort and context choices can be changed
/// on the settings object itself. QuickAddControl and QuickAddControl2 are two separate
/// IAddLinkSettings.
/// </summary>
public interface IGridSettings : IStubSettings
{
    string HelpTourID { get; }
    string Title { get; }
    string RowClass { get; }
    string TitleClass { get; }
    string TitleAttribute { get; }
    IQuerySettings Query { get; }
    string UseValidValuesFilterFor { get; }
    IEnumerable<string> BubbleResolvers { get; }
    string Customizer { get; }
    string SharedKeys { get; }
    IAddLinkSettings QuickAddControl { get; }
    IAddLinkSettings QuickAddControl2 { get; }
    bool CheckScopeSecurity { get; }
    string MinimumDisplayLevel { get; }
    ILayoutSettings NewLayout { get; }
    IExpanderSettings Expander { get; }
    string MajorSort { get; set; }
    string SortOrder { get; set; }
    /// <summary>
    /// Links and MultiActions use different collection types, ActionLinkSettingsChildEnumChildEnum
    /// and ActionLinkSettingsChildEnum, so one cannot be assigned where the other is expected.
    /// </summary>
    ActionLinkSettingsChildEnumChildEnum Links { get; }
    bool ShowGridToolbox { get; }
    string QuickAddMenu { get; }
    IActionMenuSettings QuickActionMenu { get; }
    ActionLinkSettingsChildEnum MultiActions { get; }
    string DisableMultiActionRanking { get; }
    string PageSize { get; }
    bool DisableCustomPageSize { get; }
    IFilterSettings NewFilter { get; }
    string Drag { get; }
    string DragableTypes { get; }
    string DragAcceptTypes { get; }
    string Editable { get; }
    string Pageable { get; }
    string ContextOid { get; }
    string NotFlixRankBy { get; set; }
    OnTopicSettingsSelfEnum OnTopics { get; }
    string ShowExport { get; }
    string IsSortable { get; }
    string ExpandAll { get; }
    string ExportLink { get; }
    string SelectAssetContext { get; set; }
    string UserDefinedSort { get; set; }
    string NoResultText { get; }
    string UseStickyActionBar { get; set; }
    bool CanExpandAll { get; }
    bool ShowResetDefault { get; }
    ICheckboxActionSettings TitleCheckbox { get; }
    bool ShowCloseOnHeader { get; }
}

/// <summary>
/// IStubSettings is already inherited through IGridSettings, so naming it again adds no members.
/// The two iteration scheduling grid interfaces differ only in their names, each adding one
/// SyncChannelResolver string.
/// </summary>
public interface IIterationSchedulingGridSettings : IGridSettings, IStubSettings
{
    string SyncChannelResolver { get; }
}

public interface IIterationSchedulingIterationGridSettings : IGridSettings, IStubSettings
{
    string SyncChannelResolver { get; }
}

/// <summary>
/// Columns, typed ColumnLayoutSettingsSelfEnum, carries the column entries. AssetTypes and
/// NonEditableColumns are single strings.
/// </summary>
public interface ILayoutSettings : ISettings
{
    string AssetTypes { get; }
    ColumnLayoutSettingsSelfEnum Columns { get; }
    string NonEditableColumns { get; }
}

/// <summary>
/// Editable has a setter while CanEdit is read-only, so code can change a column's Editable value
/// without altering CanEdit.
/// </summary>
public interface IColumnLayoutSettings : ISettings
{
    string Order { get; }
    string Editable { get; set; }
    string CanEdit { get; }
    string Sortable { get; }
}

public interface IOnTopicSettings : ISettings
{
    string Call { get; }
}

/// <summary>
/// One action link with the condition strings ActiveIf, HiddenIf, VisibleIf and QuickLinkIf, the
/// action, target and parameters it uses, and SubItems. SubItems has the same collection type as
/// IGridSettings.MultiActions, so a link can hold further links.
/// </summary>
public interface IActionLinkSettings : ISettings
{
    string Name { get; }
    string Control { get; }
    string ActiveIf { get; }
    string HiddenIf { get; }
    string VisibleIf { get; }
    string QuickLink { get; }
    string QuickLinkIf { get; }
    string Action { get; }
    string AttributeDefinition { get; }
    string PostAction { get; }
    string BaseControl { get; }
    string Attribute { get; }
    string Target { get; }
    string Parameters { get; }
    string Mode { get; }
    string FinalScript { get; }
    string Settings { get; }
    string RankType { get; }
    string ValueTransformType { get; }
    ActionLinkSettingsChildEnum SubItems { get; }
}

public interface INameValuePredicateSettings : ISettings
{
    string Name { get; }
    string Value { get; }
}

public interface IContextListSettings : IBaseGadgetSettings
{
    string Title { get; }
    string AddControl { get; }
    string EditControl { get; }
    string DeleteControl { get; }
}

public interface IQuickDisplaySettings : IStubSettings
{
    string Name { get; }
}

/// <summary>
/// Uses the same Links collection type as IGridSettings. It also names a default final script for
/// execute and a QuickDisplay setting.
/// </summary>
public interface IActionMenuSettings : IStubSettings
{
    ActionLinkSettingsChildEnumChildEnum Links { get; }
    string ContextOid { get; }
    string LinkName { get; }
    string DefaultFinalScriptForExecute { get; }
    IQuickDisplaySettings QuickDisplay { get; }
    string ActionsClass { get; }
}

/// <summary>
/// A container's Contents holds entries of this kind, each pairing content with a VisiblePredicate
/// string. IReportSettings exposes Contents with the same type.
/// </summary>
public interface IContainerContentSettings : ISettings
{
    string Content { get; }
    string VisiblePredicate { get; }
}

public interface ICheckboxActionSettings : ISettings
{
    string Name { get; }
    string DefaultValue { get; }
    string VisibleIf { get; }
    string OnChangeHandler { get; }
}

public interface IContainerSettings : IStubSettings
{
    ContainerContentSettingsSelfEnum Contents { get; }
}

/// <summary>
/// IGridSettings uses this for QuickAddControl and QuickAddControl2, and IRelationSelectorSettings
/// uses it for QuickAddControl.
/// </summary>
public interface IAddLinkSettings : IStubSettings
{
    string LinkTitle { get; }
    string AssetTypeKey { get; }
    string Type { get; }
    string DisplayIf { get; }
    string Mode { get; }
    bool UseLightbox { get; }
    string SourceContext { get; }
    bool RefreshAllOnSave { get; }
}

/// <summary>
/// Both this and IPredicateTitleBuilderSettings extend ITitleBuilderSettings: this one supplies a
/// fixed Title, the other a Predicates list.
/// </summary>
public interface ISimpleTitleBuilderSettings : ITitleBuilderSettings
{
    string Title { get; }
}

/// <summary>
/// Each predicate title holds its own ITitleBuilderSettings, so a title chosen by predicate can
/// itself be built either way.
/// </summary>
public interface IPredicateTitleSettings : ISettings
{
    ITitleBuilderSettings Builder { get; }
}

public interface IPredicateTitleBuilderSettings : ITitleBuilderSettings
{
    PredicateTitleSettingsSelfEnum Predicates { get; }
}

public interface IPaneSettings : ISettings
{
    IQuerySettings Query { get; }
    string RowClass { get; }
    string DrawBottomBorder { get; }
}

/// <summary>
/// A summary table is a set of panes, each with its own query, row class and bottom-border string,
/// plus title links typed like IGridSettings.MultiActions.
/// </summary>
public interface ISummaryTableSettings : IBaseGadgetSettings
{
    string Title { get; }
    PaneSettingsChildEnum Panes { get; }
    ActionLinkSettingsChildEnum TitleLinks { get; }
}

/// <summary>
/// Shared by IRecentItemsSettings and IQuickSummarySettings: a layout, a query and a default page
/// size given as a string.
/// </summary>
public interface IColumnDrawingSettings : IStubSettings
{
    ILayoutSettings Layout { get; }
    IQuerySettings Query { get; }
    string DefaultPageSize { get; }
}

public interface IRecentItemsSettings : IColumnDrawingSettings
{
    string Title { get; }
}

public interface IQuickSummarySettings : IColumnDrawingSettings
{
    string Title { get; }
    IExpanderSettings Expander { get; }
}

/// <summary>
/// Filter is the narrower IBaseFilterSettings, which carries only FilterItems;
/// IReportSettings.Filter uses the same type.
/// </summary>
public interface IMetaAdapterGadgetSettings : IBaseGadgetSettings
{
    string MetaToken { get; }
    IBaseFilterSettings Filter { get; }
}

/// <summary>
/// Describes a query as string tokens for asset type, columns, filters, ordering, paging, find
/// fields and relations. OrderByToken and FindResolverKey have setters. SubQueries uses
/// QuerySettingsChildEnum, so a query can hold further queries.
/// </summary>
public interface IQuerySettings : ISettings
{
    string AssetTypeToken { get; }
    string ColumnSelectionToken { get; }
    string ConsiderDeleted { get; }
    bool IsHistorical { get; }
    string FilterToken { get; }
    string DynamicFilterToken { get; }
    string OrderByToken { get; set; }
    string PagingToken { get; }
    string IgnoreContextToken { get; }
    IEnumerable<string> FilterApplicators { get; }
    /// <summary>
    /// Unlike FilterApplicators, a plain string sequence, CompanyFilterApplicators is a
    /// ValueSelfEnum.
    /// </summary>
    ValueSelfEnum CompanyFilterApplicators { get; }
    string QueryEnabled { get; }
    string FindFieldsToken { get; }
    bool ExcludeTextFieldsFromFind { get; }
    string RelationToken { get; }
    string ParentRelationToken { get; }
    string TreeToken { get; }
    string GroupRelationToken { get; }
    string MultiApplicators { get; }
    string FilterContext { get; }
    string Filter2Token { get; }
    string AlternateFilter2Token { get; }
    string TokenResolverKey { get; }
    string FilterAssetTypeSelection { get; }
    string FindResolverKey { get; set; }
    QuerySettingsChildEnum SubQueries { get; }
}

public interface ITaskTestBoardSettings : IBoardGadgetBaseSettings
{
    IDictionarySettings Widths { get; }
    string PageSize { get; }
}

public interface IFilterableSettings : IBaseGadgetSettings
{
    string FilteredGadgetPath { get; }
}

/// <summary>
/// Checkboxes lists entries shaped like ISystemConfigCheckboxSettings. Each entry can name a
/// licensed feature and a feature config type, a DisableIf condition with a tooltip, and
/// conditional messages.
/// </summary>
public interface ISystemConfigSettings : IStubSettings
{
    SystemConfigCheckboxSettingsSelfEnum Checkboxes { get; }
}

public interface ISystemConfigCheckboxSettings : ISettings
{
    ConditionalMessageSettingsSelfEnum Messages { get; }
    string LicensedFeature { get; }
    string FeatureConfigType { get; }
    string DisableIf { get; }
    string DisabledTooltip { get; }
}

/// <summary>
/// Pairs a predicate with a message, while IConditionalMessageSettings below carries only the
/// predicate.
/// </summary>
public interface IAttributePredicateSettings : ISettings
{
    string Predicate { get; }
    string Message { get; }
}

public interface IConditionalMessageSettings : ISettings
{
    string Predicate { get; }
}

/// <summary>
/// Not an ISettings. OpenTab is writable, and each of the three checks takes the model type, so the
/// answer can differ from one model type to another.
/// </summary>
public interface ISidePanelSettings
{
    string OpenTab { get; set; }
    bool ShouldShowDeliveryProgress(Type modelType);
    bool ShouldShowEpicDeliveryProgress(Type modelType);
    bool ShouldShowDeliveryInsights(Type modelType);
}

public interface IRelationSelectorSettings : IStubSettings
{
    string SourceTypes { get; }
    string TargetType { get; }
    string Column { get; }
    string ValidValuesAttribute { get; }
    ILayoutSettings Layout { get; }
    string Title { get; }
    IAddLinkSettings QuickAddControl { get; }
    IEnumerable<string> BubbleResolvers { get; }
}

public interface IOidResolverSettings : ISettings
{
    string Key { get; }
}

/// <summary>
/// Collects what a detail view reads: asset type token, panes, source context and Oid, an
/// OidResolver identified by Key, a title builder, empty title and note texts, filter applicators
/// and attribute predicates.
/// </summary>
public interface IDetailSettings : IBaseGadgetSettings
{
    string AssetTypeToken { get; }
    DetailPaneSettingsChildEnum Panes { get; }
    string SourceContext { get; }
    string SourceOid { get; }
    IOidResolverSettings OidResolver { get; }
    ITitleBuilderSettings TitleBuilder { get; }
    string EmptyTitle { get; }
    string EmptyNote { get; }
    string ShowCustomAttributes { get; }
    string DefaultMode { get; }
    IEnumerable<string> FilterApplicators { get; }
    string OnLoadOperations { get; }
    string Class { get; }
    string GeneratorOperation { get; }
    string ApplyResolverContext { get; }
    AttributePredicateSettingsChildEnum AttributePredicates { get; }
}


public interface IMessageSettings : IStubSettings
{
    string MessageTag { get; }
    string MessageClass { get; }
}

public interface IContextBuilderVisibleInfoSettings : ISettings
{
    string AssetType { get; }
    string Predicate { get; }
}

/// <summary>
/// IsVisible lists entries shaped like IContextBuilderVisibleInfoSettings, each pairing an asset
/// type with a predicate string.
/// </summary>
public interface IContextBuilderSettings : IStubSettings
{
    string AssetTypeSelectionToken { get; }
    string Mode { get; }
    ContextBuilderVisibleInfoSettingsSelfEnum IsVisible { get; }
}

public interface ICalculationSettings : IStubSettings
{
    IFilterSettings NewFilter { get; }
    string CalculatorToken { get; }
}

/// <summary>
/// Update takes a non-generic IDictionary, so its keys and values arrive typed as object.
/// </summary>
public interface ISettings
{
    void Update(IDictionary dictionary);
    string ProfilePath { get; }
    string Value { get; }
}

public interface IDoomsdaySettings : IStubSettings
{
    string ErrorText { get; }
}

public interface IReportSettings : IStubSettings
{
    IBaseFilterSettings Filter { get; }
    ContainerContentSettingsSelfEnum Contents { get; }
}
