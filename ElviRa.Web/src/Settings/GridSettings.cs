/*
 * Defines typed settings objects for grids and the elements inside them: messages, summary tables,
 * add links, layouts, columns, action links, checkboxes, reports and filters. Every class keeps
 * one private static array of SettingInfo entries, each pairing a key name with a value type.
 * Getters read a value with Get(entry) at a fixed array position, and setters write with
 * Set(entry, value). SettingInfos lists the class's own entries first and then its base's, and
 * FullLoad loads its own array before calling base.FullLoad, so each inheritance level adds its
 * table to the chain. Composite entries name other settings classes, such as QuerySettings or
 * AddLinkSettings, so a grid's settings form a tree of these objects.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;

namespace ElviRa.Web.Settings {
    /// <summary>
    /// Grid configuration with 47 entries, from HelpTourID at index 0 to ShowCloseOnHeader at index
    /// 46. The class is not sealed, and the two iteration-scheduling grid classes below each extend
    /// it with one more entry.
    /// </summary>
    public class GridSettings : StubSettings, IGridSettings {
        /// <summary>
        /// Hands the profile straight to StubSettings; this constructor reads no entries itself.
        /// </summary>
        public GridSettings(IProfile profile)
            : base(profile) {
        }

        /// <summary>
        /// Same as the profile-only constructor, but it also forwards the items dictionary
        /// unchanged to the base constructor.
        /// </summary>
        public GridSettings(IProfile profile, IDictionary items)
            : base(profile, items) {
        }

        /// <summary>
        /// Own entries come first, then those of StubSettings, so callers see the 47 grid entries
        /// before any inherited ones. Concat is deferred, so each read returns a new lazy sequence
        /// over the same static arrays rather than a copied list.
        /// </summary>
        protected override IEnumerable<SettingInfo> SettingInfos {
            get {
                return _settinginfos.Concat(base.SettingInfos);
            }
        }

        /// <summary>
        /// Loads this class's entries before calling up the chain. An override in a subclass must
        /// still reach base.FullLoad, or the grid entries and the StubSettings entries are never
        /// loaded.
        /// </summary>
        public override void FullLoad() {
            // DoLoad gets only this class's own array, not the concatenated SettingInfos, so each
            // level loads its entries once as the call climbs the chain.
            DoLoad(_settinginfos);
            base.FullLoad();
        }

        /// <summary>
        /// Every getter reads by position, so index N must be the N-th entry of _settinginfos. For
        /// example, Title uses index 1, which is "Title", not "Title/Class" at index 3. Inserting
        /// or reordering array entries without renumbering the getters returns another setting's
        /// value, or throws InvalidCastException when the types differ.
        /// </summary>
        public string HelpTourID { get { return (string)Get(_settinginfos[0]); } }
        public string Title { get { return (string)Get(_settinginfos[1]); } }
        public string RowClass { get { return (string)Get(_settinginfos[2]); } }
        public string TitleClass { get { return (string)Get(_settinginfos[3]); } }
        public string TitleAttribute { get { return (string)Get(_settinginfos[4]); } }
        /// <summary>
        /// The entry declares QuerySettings while the getter casts to IQuerySettings, so the object
        /// Get returns must implement that interface. The same applies to the other nested settings
        /// getters, such as NewLayout, Expander and TitleCheckbox.
        /// </summary>
        public IQuerySettings Query { get { return (IQuerySettings)Get(_settinginfos[5]); } }
        public string UseValidValuesFilterFor { get { return (string)Get(_settinginfos[6]); } }
        /// <summary>
        /// The entry declares ValueSelfEnum, yet the getter casts to IEnumerable&lt;string&gt;.
        /// Whatever Get returns for this entry must support that cast, or reading the property
        /// throws.
        /// </summary>
        public IEnumerable<string> BubbleResolvers { get { return (IEnumerable<string>)Get(_settinginfos[7]); } }
        public string Customizer { get { return (string)Get(_settinginfos[8]); } }
        /// <summary>
        /// Reads the "Customizer/SharedKeys" entry at index 9, which is a separate key from
        /// "Customizer" at index 8.
        /// </summary>
        public string SharedKeys { get { return (string)Get(_settinginfos[9]); } }
        public IAddLinkSettings QuickAddControl { get { return (IAddLinkSettings)Get(_settinginfos[10]); } }
        public IAddLinkSettings QuickAddControl2 { get { return (IAddLinkSettings)Get(_settinginfos[11]); } }
        /// <summary>
        /// The raw value is a string, turned into bool by ConvertToBool with true as the second
        /// argument. ShowGridToolbox, CanExpandAll and ShowResetDefault also pass true, while
        /// DisableCustomPageSize and ShowCloseOnHeader pass false.
        /// </summary>
        public bool CheckScopeSecurity { get { return ConvertToBool((string)Get(_settinginfos[12]), true); } }
        public string MinimumDisplayLevel { get { return (string)Get(_settinginfos[13]); } }
        public ILayoutSettings NewLayout { get { return (ILayoutSettings)Get(_settinginfos[14]); } }
        public IExpanderSettings Expander { get { return (IExpanderSettings)Get(_settinginfos[15]); } }
        /// <summary>
        /// Setters exist only where the entry is a MutableSettingInfo: indices 16, 17, 33, 39, 40
        /// and 42. Keep each setter and the kind of its array entry in step.
        /// </summary>
        public string MajorSort { get { return (string)Get(_settinginfos[16]); } set { Set(_settinginfos[16], value); } }
        public string SortOrder { get { return (string)Get(_settinginfos[17]); } set { Set(_settinginfos[17], value); } }
        /// <summary>
        /// The cast type matches the entry's declared type exactly. Links uses
        /// ActionLinkSettingsChildEnumChildEnum, while MultiActions at index 22 uses
        /// ActionLinkSettingsChildEnum.
        /// </summary>
        public ActionLinkSettingsChildEnumChildEnum Links { get { return (ActionLinkSettingsChildEnumChildEnum)Get(_settinginfos[18]); } }
        public bool ShowGridToolbox { get { return ConvertToBool((string)Get(_settinginfos[19]), true); } }
        public string QuickAddMenu { get { return (string)Get(_settinginfos[20]); } }
        public IActionMenuSettings QuickActionMenu { get { return (IActionMenuSettings)Get(_settinginfos[21]); } }
        public ActionLinkSettingsChildEnum MultiActions { get { return (ActionLinkSettingsChildEnum)Get(_settinginfos[22]); } }
        public string DisableMultiActionRanking { get { return (string)Get(_settinginfos[23]); } }
        /// <summary>
        /// Returns the "Pager/PageSize" text as it is. No number parsing happens here, so empty or
        /// non-numeric values reach the caller unchanged.
        /// </summary>
        public string PageSize { get { return (string)Get(_settinginfos[24]); } }
        public bool DisableCustomPageSize { get { return ConvertToBool((string)Get(_settinginfos[25]), false); } }
        public IFilterSettings NewFilter { get { return (IFilterSettings)Get(_settinginfos[26]); } }
        public string Drag { get { return (string)Get(_settinginfos[27]); } }
        public string DragableTypes { get { return (string)Get(_settinginfos[28]); } }
        public string DragAcceptTypes { get { return (string)Get(_settinginfos[29]); } }
        public string Editable { get { return (string)Get(_settinginfos[30]); } }
        public string Pageable { get { return (string)Get(_settinginfos[31]); } }
        public string ContextOid { get { return (string)Get(_settinginfos[32]); } }
        public string NotFlixRankBy { get { return (string)Get(_settinginfos[33]); } set { Set(_settinginfos[33], value); } }
        public OnTopicSettingsSelfEnum OnTopics { get { return (OnTopicSettingsSelfEnum)Get(_settinginfos[34]); } }
        public string ShowExport { get { return (string)Get(_settinginfos[35]); } }
        public string IsSortable { get { return (string)Get(_settinginfos[36]); } }
        public string ExpandAll { get { return (string)Get(_settinginfos[37]); } }
        public string ExportLink { get { return (string)Get(_settinginfos[38]); } }
        public string SelectAssetContext { get { return (string)Get(_settinginfos[39]); } set { Set(_settinginfos[39], value); } }
        public string UserDefinedSort { get { return (string)Get(_settinginfos[40]); } set { Set(_settinginfos[40], value); } }
        public string NoResultText { get { return (string)Get(_settinginfos[41]); } }
        public string UseStickyActionBar { get { return (string)Get(_settinginfos[42]); } set { Set(_settinginfos[42], value); } }
        public bool CanExpandAll { get { return ConvertToBool((string)Get(_settinginfos[43]), true); } }
        public bool ShowResetDefault { get { return ConvertToBool((string)Get(_settinginfos[44]), true); } }
        public ICheckboxActionSettings TitleCheckbox { get { return (ICheckboxActionSettings)Get(_settinginfos[45]); } }
        public bool ShowCloseOnHeader { get { return ConvertToBool((string)Get(_settinginfos[46]), false); } }

        /// <summary>
        /// One static table shared by all GridSettings instances. An entry's position is the index
        /// its getter uses, and its type is what the value is read as; nested settings classes
        /// stand for composite entries.
        /// </summary>
        private static readonly SettingInfo[] _settinginfos = new[] {
            new SettingInfo("HelpTourID", typeof(string)),
            new SettingInfo("Title", typeof(string)),
            new SettingInfo("RowClass", typeof(string)),
            new SettingInfo("Title/Class", typeof(string)),
            new SettingInfo("TitleAttribute", typeof(string)),
            new SettingInfo("Query", typeof(QuerySettings)),
            new SettingInfo("UseValidValuesFilterFor", typeof(string)),
            new SettingInfo("BubbleResolvers", typeof(ValueSelfEnum)),
            new SettingInfo("Customizer", typeof(string)),
            new SettingInfo("Customizer/SharedKeys", typeof(string)),
            new SettingInfo("QuickAddControl", typeof(AddLinkSettings)),
            new SettingInfo("QuickAddControl2", typeof(AddLinkSettings)),
            new SettingInfo("CheckScopeSecurity", typeof(string)),
            new SettingInfo("MinimumDisplayLevel", typeof(string)),
            new SettingInfo("NewLayout", typeof(LayoutSettings)),
            new SettingInfo("Expander", typeof(ExpanderSettings)),
            new MutableSettingInfo("MajorSort", typeof(string)),
            new MutableSettingInfo("SortOrder", typeof(string)),
            new SettingInfo("Links", typeof(ActionLinkSettingsChildEnumChildEnum)),
            new SettingInfo("ShowGridToolbox", typeof(string)),
            new SettingInfo("QuickAddMenu", typeof(string)),
            new SettingInfo("QuickActionMenu", typeof(ActionMenuSettings)),
            new SettingInfo("MultiActions", typeof(ActionLinkSettingsChildEnum)),
            new SettingInfo("DisableMultiActionRanking", typeof(string)),
            new SettingInfo("Pager/PageSize", typeof(string)),
            new SettingInfo("Pager/DisableCustomPageSize", typeof(string)),
            new SettingInfo("NewFilter", typeof(FilterSettings)),
            new SettingInfo("Drag", typeof(string)),
            new SettingInfo("DragableTypes", typeof(string)),
            new SettingInfo("DragAcceptTypes", typeof(string)),
            new SettingInfo("Editable", typeof(string)),
            new SettingInfo("Pageable", typeof(string)),
            new SettingInfo("ContextOid", typeof(string)),
            new MutableSettingInfo("NotFlixRankBy", typeof(string)),
            new SettingInfo("OnTopics", typeof(OnTopicSettingsSelfEnum)),
            new SettingInfo("ShowExport", typeof(string)),
            new SettingInfo("IsSortable", typeof(string)),
            new SettingInfo("ExpandAll", typeof(string)),
            new SettingInfo("ExportLink", typeof(string)),
            new MutableSettingInfo("SelectAssetContext", typeof(string)),
            new MutableSettingInfo("UserDefinedSort", typeof(string)),
            new SettingInfo("NoResultText", typeof(string)),
            new MutableSettingInfo("UseStickyActionBar", typeof(string)),
            new SettingInfo("CanExpandAll", typeof(string)),
            new SettingInfo("ShowResetDefault", typeof(string)),
            new SettingInfo("TitleCheckbox", typeof(CheckboxActionSettings)),
            new SettingInfo("ShowCloseOnHeader", typeof(string))
        };
    }

    /// <summary>
    /// Adds a single SyncChannelResolver entry on top of every grid setting. Each class's
    /// _settinginfos is private, so index 0 here means this class's one-entry array, not HelpTourID
    /// in GridSettings.
    /// </summary>
    public sealed class IterationSchedulingGridSettings : GridSettings, IIterationSchedulingGridSettings {
        public IterationSchedulingGridSettings(IProfile profile)
            : base(profile) {
        }

        public IterationSchedulingGridSettings(IProfile profile, IDictionary items)
            : base(profile, items) {
        }

        /// <summary>
        /// Yields SyncChannelResolver first, then the 47 grid entries, then the StubSettings
        /// entries.
        /// </summary>
        protected override IEnumerable<SettingInfo> SettingInfos {
            get {
                return _settinginfos.Concat(base.SettingInfos);
            }
        }

        /// <summary>
        /// Loads SyncChannelResolver, then GridSettings.FullLoad loads the grid entries and passes
        /// the call on to StubSettings.
        /// </summary>
        public override void FullLoad() {
            DoLoad(_settinginfos);
            base.FullLoad();
        }

        public string SyncChannelResolver { get { return (string)Get(_settinginfos[0]); } }

        private static readonly SettingInfo[] _settinginfos = new[] {
            new SettingInfo("SyncChannelResolver", typeof(string))
        };
    }

    /// <summary>
    /// Same shape as IterationSchedulingGridSettings, but with its own static table and interface,
    /// so a change to one class does not carry over to the other.
    /// </summary>
    public sealed class IterationSchedulingIterationGridSettings : GridSettings, IIterationSchedulingIterationGridSettings {
        public IterationSchedulingIterationGridSettings(IProfile profile)
            : base(profile) {
        }

        public IterationSchedulingIterationGridSettings(IProfile profile, IDictionary items)
            : base(profile, items) {
        }

        /// <summary>
        /// Yields SyncChannelResolver first, then the grid entries, then the StubSettings entries.
        /// </summary>
        protected override IEnumerable<SettingInfo> SettingInfos {
            get {
                return _settinginfos.Concat(base.SettingInfos);
            }
        }

        /// <summary>
        /// Own entry first, then the grid and StubSettings levels through base.FullLoad.
        /// </summary>
        public override void FullLoad() {
            DoLoad(_settinginfos);
            base.FullLoad();
        }

        public string SyncChannelResolver { get { return (string)Get(_settinginfos[0]); } }

        private static readonly SettingInfo[] _settinginfos = new[] {
            new SettingInfo("SyncChannelResolver", typeof(string))
        };
    }

    /// <summary>
    /// Two string entries placed directly on StubSettings; apart from that base, the class shares
    /// nothing with the grid classes.
    /// </summary>
    public sealed class MessageSettings : StubSettings, IMessageSettings {
        public MessageSettings(IProfile profile)
            : base(profile) {
        }

        public MessageSettings(IProfile profile, IDictionary items)
            : base(profile, items) {
        }

        /// <summary>
        /// Yields MessageTag and MessageClass ahead of the StubSettings entries.
        /// </summary>
        protected override IEnumerable<SettingInfo> SettingInfos {
            get {
                return _settinginfos.Concat(base.SettingInfos);
            }
        }

        public override void FullLoad() {
            DoLoad(_settinginfos);
            base.FullLoad();
        }

        public string MessageTag { get { return (string)Get(_settinginfos[0]); } }
        public string MessageClass { get { return (string)Get(_settinginfos[1]); } }

        private static readonly SettingInfo[] _settinginfos = new[] {
            new SettingInfo("MessageTag", typeof(string)),
            new SettingInfo("MessageClass", typeof(string))
        };
    }

    /// <summary>
    /// Built on BaseGadgetSettings rather than StubSettings, so its SettingInfos and FullLoad chain
    /// continue into that base after Title, Panes and TitleLinks.
    /// </summary>
    public sealed class SummaryTableSettings : BaseGadgetSettings, ISummaryTableSettings {
        public SummaryTableSettings(IProfile profile)
            : base(profile) {
        }

        public SummaryTableSettings(IProfile profile, IDictionary items)
            : base(profile, items) {
        }

        protected override IEnumerable<SettingInfo> SettingInfos {
            get {
                return _settinginfos.Concat(base.SettingInfos);
            }
        }

        public override void FullLoad() {
            DoLoad(_settinginfos);
            base.FullLoad();
        }

        /// <summary>
        /// A separate "Title" key at index 0 of this table, unrelated to GridSettings.Title at
        /// index 1 of the grid table.
        /// </summary>
        public string Title { get { return (string)Get(_settinginfos[0]); } }
        public PaneSettingsChildEnum Panes { get { return (PaneSettingsChildEnum)Get(_settinginfos[1]); } }
        public ActionLinkSettingsChildEnum TitleLinks { get { return (ActionLinkSettingsChildEnum)Get(_settinginfos[2]); } }

        private static readonly SettingInfo[] _settinginfos = new[] {
            new SettingInfo("Title", typeof(string)),
            new SettingInfo("Panes", typeof(PaneSettingsChildEnum)),
            new SettingInfo("TitleLinks", typeof(ActionLinkSettingsChildEnum))
        };
    }

    /// <summary>
    /// The type declared for the GridSettings entries QuickAddControl and QuickAddControl2. It
    /// holds eight entries, two of which are read as bool.
    /// </summary>
    public sealed class AddLinkSettings : StubSettings, IAddLinkSettings {
        public AddLinkSettings(IProfile profile)
            : base(profile) {
        }

        public AddLinkSettings(IProfile profile, IDictionary items)
            : base(profile, items) {
        }

        protected override IEnumerable<SettingInfo> SettingInfos {
            get {
                return _settinginfos.Concat(base.SettingInfos);
            }
        }

        public override void FullLoad() {
            DoLoad(_settinginfos);
            base.FullLoad();
        }

        public string LinkTitle { get { return (string)Get(_settinginfos[0]); } }
        public string AssetTypeKey { get { return (string)Get(_settinginfos[1]); } }
        public string Type { get { return (string)Get(_settinginfos[2]); } }
        public string DisplayIf { get { return (string)Get(_settinginfos[3]); } }
        public string Mode { get { return (string)Get(_settinginfos[4]); } }
        /// <summary>
        /// UseLightbox passes false as ConvertToBool's second argument, while RefreshAllOnSave at
        /// index 7 passes true.
        /// </summary>
        public bool UseLightbox { get { return ConvertToBool((string)Get(_settinginfos[5]), false); } }
        public string SourceContext { get { return (string)Get(_settinginfos[6]); } }
        public bool RefreshAllOnSave { get { return ConvertToBool((string)Get(_settinginfos[7]), true); } }

        private static readonly SettingInfo[] _settinginfos = new[] {
            new SettingInfo("LinkTitle", typeof(string)),
            new SettingInfo("AssetTypeKey", typeof(string)),
            new SettingInfo("Type", typeof(string)),
            new SettingInfo("DisplayIf", typeof(string)),
            new SettingInfo("Mode", typeof(string)),
            new SettingInfo("UseLightbox", typeof(string)),
            new SettingInfo("SourceContext", typeof(string)),
            new SettingInfo("RefreshAllOnSave", typeof(string))
        };
    }

    /// <summary>
    /// The type declared for the GridSettings.NewLayout entry. It derives from FixedSettingsBase,
    /// so its SettingInfos and FullLoad chain continue into that base instead of StubSettings.
    /// </summary>
    public sealed class LayoutSettings : FixedSettingsBase, ILayoutSettings {
        public LayoutSettings(IProfile profile)
            : base(profile) {
        }

        public LayoutSettings(IProfile profile, IDictionary items)
            : base(profile, items) {
        }

        protected override IEnumerable<SettingInfo> SettingInfos {
            get {
                return _settinginfos.Concat(base.SettingInfos);
            }
        }

        public override void FullLoad() {
            DoLoad(_settinginfos);
            base.FullLoad();
        }

        public string AssetTypes { get { return (string)Get(_settinginfos[0]); } }
        /// <summary>
        /// The entry's type is ColumnLayoutSettingsSelfEnum, and the getter casts to that same
        /// type.
        /// </summary>
        public ColumnLayoutSettingsSelfEnum Columns { get { return (ColumnLayoutSettingsSelfEnum)Get(_settinginfos[1]); } }
        public string NonEditableColumns { get { return (string)Get(_settinginfos[2]); } }

        private static readonly SettingInfo[] _settinginfos = new[] {
            new SettingInfo("AssetTypes", typeof(string)),
            new SettingInfo("Columns", typeof(ColumnLayoutSettingsSelfEnum)),
            new SettingInfo("NonEditableColumns", typeof(string))
        };
    }

    /// <summary>
    /// Column layout entries, where Editable at index 1 is the only MutableSettingInfo and so the
    /// only property with a setter.
    /// </summary>
    public sealed class ColumnLayoutSettings : FixedSettingsBase, IColumnLayoutSettings {
        public ColumnLayoutSettings(IProfile profile)
            : base(profile) {
        }

        public ColumnLayoutSettings(IProfile profile, IDictionary items)
            : base(profile, items) {
        }

        protected override IEnumerable<SettingInfo> SettingInfos {
            get {
                return _settinginfos.Concat(base.SettingInfos);
            }
        }

        public override void FullLoad() {
            DoLoad(_settinginfos);
            base.FullLoad();
        }

        public string Order { get { return (string)Get(_settinginfos[0]); } }
        /// <summary>
        /// The setter writes through the same index-1 entry the getter reads, which is declared as
        /// MutableSettingInfo.
        /// </summary>
        public string Editable { get { return (string)Get(_settinginfos[1]); } set { Set(_settinginfos[1], value); } }
        public string CanEdit { get { return (string)Get(_settinginfos[2]); } }
        public string Sortable { get { return (string)Get(_settinginfos[3]); } }

        private static readonly SettingInfo[] _settinginfos = new[] {
            new SettingInfo("Order", typeof(string)),
            new MutableSettingInfo("Editable", typeof(string)),
            new SettingInfo("CanEdit", typeof(string)),
            new SettingInfo("Sortable", typeof(string))
        };
    }

    /// <summary>
    /// Twenty entries, all strings except SubItems at index 19. Its type,
    /// ActionLinkSettingsChildEnum, is also used by GridSettings.MultiActions and
    /// SummaryTableSettings.TitleLinks.
    /// </summary>
    public sealed class ActionLinkSettings : FixedSettingsBase, IActionLinkSettings {
        public ActionLinkSettings(IProfile profile)
            : base(profile) {
        }

        public ActionLinkSettings(IProfile profile, IDictionary items)
            : base(profile, items) {
        }

        protected override IEnumerable<SettingInfo> SettingInfos {
            get {
                return _settinginfos.Concat(base.SettingInfos);
            }
        }

        public override void FullLoad() {
            DoLoad(_settinginfos);
            base.FullLoad();
        }

        public string Name { get { return (string)Get(_settinginfos[0]); } }
        public string Control { get { return (string)Get(_settinginfos[1]); } }
        public string ActiveIf { get { return (string)Get(_settinginfos[2]); } }
        public string HiddenIf { get { return (string)Get(_settinginfos[3]); } }
        public string VisibleIf { get { return (string)Get(_settinginfos[4]); } }
        public string QuickLink { get { return (string)Get(_settinginfos[5]); } }
        public string QuickLinkIf { get { return (string)Get(_settinginfos[6]); } }
        public string Action { get { return (string)Get(_settinginfos[7]); } }
        public string AttributeDefinition { get { return (string)Get(_settinginfos[8]); } }
        public string PostAction { get { return (string)Get(_settinginfos[9]); } }
        public string BaseControl { get { return (string)Get(_settinginfos[10]); } }
        public string Attribute { get { return (string)Get(_settinginfos[11]); } }
        public string Target { get { return (string)Get(_settinginfos[12]); } }
        public string Parameters { get { return (string)Get(_settinginfos[13]); } }
        public string Mode { get { return (string)Get(_settinginfos[14]); } }
        public string FinalScript { get { return (string)Get(_settinginfos[15]); } }
        public string Settings { get { return (string)Get(_settinginfos[16]); } }
        public string RankType { get { return (string)Get(_settinginfos[17]); } }
        public string ValueTransformType { get { return (string)Get(_settinginfos[18]); } }
        /// <summary>
        /// Index 19 is the last array entry. Adding a setting after it needs a new index 20 getter
        /// rather than shifting the existing ones.
        /// </summary>
        public ActionLinkSettingsChildEnum SubItems { get { return (ActionLinkSettingsChildEnum)Get(_settinginfos[19]); } }

        private static readonly SettingInfo[] _settinginfos = new[] {
            new SettingInfo("Name", typeof(string)),
            new SettingInfo("Control", typeof(string)),
            new SettingInfo("ActiveIf", typeof(string)),
            new SettingInfo("HiddenIf", typeof(string)),
            new SettingInfo("VisibleIf", typeof(string)),
            new SettingInfo("QuickLink", typeof(string)),
            new SettingInfo("QuickLinkIf", typeof(string)),
            new SettingInfo("Action", typeof(string)),
            new SettingInfo("AttributeDefinition", typeof(string)),
            new SettingInfo("PostAction", typeof(string)),
            new SettingInfo("BaseControl", typeof(string)),
            new SettingInfo("Attribute", typeof(string)),
            new SettingInfo("Target", typeof(string)),
            new SettingInfo("Parameters", typeof(string)),
            new SettingInfo("Mode", typeof(string)),
            new SettingInfo("FinalScript", typeof(string)),
            new SettingInfo("Settings", typeof(string)),
            new SettingInfo("RankType", typeof(string)),
            new SettingInfo("ValueTransformType", typeof(string)),
            new SettingInfo("SubItems", typeof(ActionLinkSettingsChildEnum))
        };
    }

    /// <summary>
    /// The type declared for the GridSettings.TitleCheckbox entry. DefaultValue is returned as raw
    /// text, not passed through ConvertToBool like the grid's bool getters.
    /// </summary>
    public sealed class CheckboxActionSettings : FixedSettingsBase, ICheckboxActionSettings {
        public CheckboxActionSettings(IProfile profile)
            : base(profile) {
        }

        public CheckboxActionSettings(IProfile profile, IDictionary items)
            : base(profile, items) {
        }

        protected override IEnumerable<SettingInfo> SettingInfos {
            get {
                return _settinginfos.Concat(base.SettingInfos);
            }
        }

        public override void FullLoad() {
            DoLoad(_settinginfos);
            base.FullLoad();
        }

        public string Name { get { return (string)Get(_settinginfos[0]); } }
        public string DefaultValue { get { return (string)Get(_settinginfos[1]); } }
        public string VisibleIf { get { return (string)Get(_settinginfos[2]); } }
        public string OnChangeHandler { get { return (string)Get(_settinginfos[3]); } }

        private static readonly SettingInfo[] _settinginfos = new[] {
            new SettingInfo("Name", typeof(string)),
            new SettingInfo("DefaultValue", typeof(string)),
            new SettingInfo("VisibleIf", typeof(string)),
            new SettingInfo("OnChangeHandler", typeof(string))
        };
    }

    /// <summary>
    /// Holds a BaseFilterSettings under Filter and a ContainerContentSettingsSelfEnum under
    /// Contents, on top of the StubSettings entries.
    /// </summary>
    public sealed class ReportSettings : StubSettings, IReportSettings {
        public ReportSettings(IProfile profile)
            : base(profile) {
        }

        public ReportSettings(IProfile profile, IDictionary items)
            : base(profile, items) {
        }

        protected override IEnumerable<SettingInfo> SettingInfos {
            get {
                return _settinginfos.Concat(base.SettingInfos);
            }
        }

        public override void FullLoad() {
            DoLoad(_settinginfos);
            base.FullLoad();
        }

        /// <summary>
        /// The entry declares BaseFilterSettings, and the getter casts to IBaseFilterSettings,
        /// which that class implements.
        /// </summary>
        public IBaseFilterSettings Filter { get { return (IBaseFilterSettings)Get(_settinginfos[0]); } }
        public ContainerContentSettingsSelfEnum Contents { get { return (ContainerContentSettingsSelfEnum)Get(_settinginfos[1]); } }

        private static readonly SettingInfo[] _settinginfos = new[] {
            new SettingInfo("Filter", typeof(BaseFilterSettings)),
            new SettingInfo("Contents", typeof(ContainerContentSettingsSelfEnum))
        };
    }

    /// <summary>
    /// Public and unsealed, unlike most classes here. A subclass should follow the same pattern:
    /// put its own entries first in SettingInfos and keep calling base.FullLoad.
    /// </summary>
    public class BaseFilterSettings : FixedSettingsBase, IBaseFilterSettings {
        public BaseFilterSettings(IProfile profile)
            : base(profile) {
        }

        public BaseFilterSettings(IProfile profile, IDictionary items)
            : base(profile, items) {
        }

        protected override IEnumerable<SettingInfo> SettingInfos {
            get {
                return _settinginfos.Concat(base.SettingInfos);
            }
        }

        public override void FullLoad() {
            DoLoad(_settinginfos);
            base.FullLoad();
        }

        /// <summary>
        /// The entry declares ValueSelfEnum and the getter casts to IEnumerable&lt;string&gt;, the
        /// same pairing as GridSettings.BubbleResolvers.
        /// </summary>
        public IEnumerable<string> FilterItems { get { return (IEnumerable<string>)Get(_settinginfos[0]); } }

        private static readonly SettingInfo[] _settinginfos = new[] {
            new SettingInfo("FilterItems", typeof(ValueSelfEnum))
        };
    }


}
