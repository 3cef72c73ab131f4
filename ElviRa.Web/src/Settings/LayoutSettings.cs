/*
 * These are typed settings objects that read named entries through inherited settings bases, plus
 * collection types whose ChildType names the concrete settings class for their elements. Each
 * settings class keeps a private static table of SettingInfo name/type pairs. SettingInfos returns
 * that table followed by the base class's entries. FullLoad loads the local table and then defers
 * to the base. Each property fetches its value with Get on the table entry at a fixed index and
 * casts it to the declared type. Nested settings, such as a checkbox's conditional messages, are
 * reached through properties typed as the collection classes below.
 */
namespace ElviRa.Web.Settings
{
/// <summary>
/// Its entries are Content at index 0 and VisiblePredicate at 1, both strings;
/// ContainerContentSettingsSelfEnum names this class as its ChildType.
/// </summary>
public  sealed class ContainerContentSettings : FixedSettingsBase
                                       , IContainerContentSettings
                                       
{
        /// <summary>
        /// Like every constructor in these classes, this one only forwards the profile, and in the
        /// second overload an item dictionary, to the base class; no field of this class is set
        /// here.
        /// </summary>
        public ContainerContentSettings(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public ContainerContentSettings(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }


        
        /// <summary>
        /// Order is load-bearing, because the getters read by position. Inserting an entry before
        /// Content without renumbering the getters would make Content cast and return the new
        /// entry's value instead.
        /// </summary>
        private static readonly SettingInfo[] _settinginfos = new SettingInfo[]{new SettingInfo("Content",typeof(string)),
new SettingInfo("VisiblePredicate",typeof(string))};

        protected override System.Collections.Generic.IEnumerable<SettingsBase.SettingInfo> SettingInfos
        {
            get
            {
                // Own entries come first, then the base's, so enumeration yields Content,
                // VisiblePredicate and then the FixedSettingsBase entries.
                return System.Linq.Enumerable.Concat(_settinginfos, base.SettingInfos);
            }
        }

        public override void FullLoad()
        {
            // DoLoad receives only this class's table, and base.FullLoad then handles the
            // inherited entries, so each level passes just its own entries.
            this.DoLoad(_settinginfos);
            base.FullLoad();
        }

        /// <summary>
        /// The expander content. If not specified, then the body of the entire expander (# nodes, etc.) is rendered.
        /// </summary>
        public string Content  {get {return (string)Get(_settinginfos[0]);}}
        
        
        /// <summary>
        /// Conditional evaluation, the content is only visible if this predicate evaluates to true.
        /// </summary>
        public string VisiblePredicate  {get {return (string)Get(_settinginfos[1]);}}
        
        
        
}

public  sealed class MetaAdapterGadgetSettings : BaseGadgetSettings
                                       , IMetaAdapterGadgetSettings
                                       
{
        public MetaAdapterGadgetSettings(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public MetaAdapterGadgetSettings(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }


        
        /// <summary>
        /// MetaToken is at 0 and Filter at 1; Filter is registered with the settings class
        /// BaseFilterSettings rather than string.
        /// </summary>
        private static readonly SettingInfo[] _settinginfos = new SettingInfo[]{new SettingInfo("MetaToken",typeof(string)),
new SettingInfo("Filter",typeof(ElviRa.Web.Settings.BaseFilterSettings))};

        protected override System.Collections.Generic.IEnumerable<SettingsBase.SettingInfo> SettingInfos
        {
            get
            {
                return System.Linq.Enumerable.Concat(_settinginfos, base.SettingInfos);
            }
        }

        public override void FullLoad()
        {
            this.DoLoad(_settinginfos);
            base.FullLoad();
        }

        /// <summary>
        /// This is a direct cast of the value for index 0; a null value passes through, but a
        /// non-string value would throw InvalidCastException.
        /// </summary>
        public string MetaToken  {get {return (string)Get(_settinginfos[0]);}}
        
        
        /// <summary>
        /// The entry is registered as BaseFilterSettings but read back as IBaseFilterSettings, so
        /// the object Get returns must implement that interface or the cast throws.
        /// </summary>
        public IBaseFilterSettings Filter  {get {return (IBaseFilterSettings)Get(_settinginfos[1]);}}
        
        
        
}

/// <summary>
/// Holds a single Name entry; ActionMenuSettings registers its QuickDisplay entry with this class.
/// </summary>
public  sealed class QuickDisplaySettings : StubSettings
                                       , IQuickDisplaySettings
                                       
{
        public QuickDisplaySettings(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public QuickDisplaySettings(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }


        
        private static readonly SettingInfo[] _settinginfos = new SettingInfo[]{new SettingInfo("Name",typeof(string))};

        protected override System.Collections.Generic.IEnumerable<SettingsBase.SettingInfo> SettingInfos
        {
            get
            {
                return System.Linq.Enumerable.Concat(_settinginfos, base.SettingInfos);
            }
        }

        public override void FullLoad()
        {
            this.DoLoad(_settinginfos);
            base.FullLoad();
        }

        /// <summary>
        /// The name of this action
        /// </summary>
        public string Name  {get {return (string)Get(_settinginfos[0]);}}
        
        
        
}

/// <summary>
/// The menu's six entries are read by index 0 to 5 in declaration order; only Links and
/// QuickDisplay are typed as settings classes, and the rest are strings.
/// </summary>
public  sealed class ActionMenuSettings : StubSettings
                                       , IActionMenuSettings
                                       
{
        public ActionMenuSettings(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public ActionMenuSettings(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }


        
        /// <summary>
        /// Index trace: Links 0, ContextOid 1, LinkName 2, DefaultFinalScriptForExecute 3,
        /// QuickDisplay 4, ActionsClass 5. Swapping Links and ContextOid here without touching the
        /// getters would make Links try to cast the ContextOid value.
        /// </summary>
        private static readonly SettingInfo[] _settinginfos = new SettingInfo[]{new SettingInfo("Links",typeof(ElviRa.Web.Settings.ActionLinkSettingsChildEnumChildEnum)),
new SettingInfo("ContextOid",typeof(string)),
new SettingInfo("LinkName",typeof(string)),
new SettingInfo("DefaultFinalScriptForExecute",typeof(string)),
new SettingInfo("QuickDisplay",typeof(ElviRa.Web.Settings.QuickDisplaySettings)),
new SettingInfo("ActionsClass",typeof(string))};

        protected override System.Collections.Generic.IEnumerable<SettingsBase.SettingInfo> SettingInfos
        {
            get
            {
                return System.Linq.Enumerable.Concat(_settinginfos, base.SettingInfos);
            }
        }

        public override void FullLoad()
        {
            this.DoLoad(_settinginfos);
            base.FullLoad();
        }

        /// <summary>
        /// This property is typed as the concrete two-level collection rather than an interface;
        /// its type argument is ActionLinkSettingsChildEnum, whose own type argument is
        /// IActionLinkSettings.
        /// </summary>
        public ActionLinkSettingsChildEnumChildEnum Links  {get {return (ActionLinkSettingsChildEnumChildEnum)Get(_settinginfos[0]);}}
        
        
        /// <summary>
        /// The Oid of the context to act on.This common context is used for all links
        /// </summary>
        public string ContextOid  {get {return (string)Get(_settinginfos[1]);}}
        
        
        /// <summary>
        /// The name of the displayed link.This common context is used for all links
        /// </summary>
        public string LinkName  {get {return (string)Get(_settinginfos[2]);}}
        
        
        public string DefaultFinalScriptForExecute  {get {return (string)Get(_settinginfos[3]);}}
        
        
        /// <summary>
        /// Registered as QuickDisplaySettings and read back as IQuickDisplaySettings, which that
        /// class declares it implements.
        /// </summary>
        public IQuickDisplaySettings QuickDisplay  {get {return (IQuickDisplaySettings)Get(_settinginfos[4]);}}
        
        
        public string ActionsClass  {get {return (string)Get(_settinginfos[5]);}}
        
        
        
}

public  sealed class DetailTitleSettings : StubSettings
                                       , IDetailTitleSettings
                                       
{
        public DetailTitleSettings(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public DetailTitleSettings(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }


        
        /// <summary>
        /// ContextOid is at 0 and Icon at 1; both getters cast to string.
        /// </summary>
        private static readonly SettingInfo[] _settinginfos = new SettingInfo[]{new SettingInfo("ContextOid",typeof(string)),
new SettingInfo("Icon",typeof(string))};

        protected override System.Collections.Generic.IEnumerable<SettingsBase.SettingInfo> SettingInfos
        {
            get
            {
                return System.Linq.Enumerable.Concat(_settinginfos, base.SettingInfos);
            }
        }

        public override void FullLoad()
        {
            this.DoLoad(_settinginfos);
            base.FullLoad();
        }

        /// <summary>
        /// Name of context that holds the value of the title
        /// </summary>
        public string ContextOid  {get {return (string)Get(_settinginfos[0]);}}
        
        
        /// <summary>
        /// Icon that appears next to view name
        /// </summary>
        public string Icon  {get {return (string)Get(_settinginfos[1]);}}
        
        
        
}

/// <summary>
/// This class is not sealed because QuickSummarySettings derives from it and places its own entries
/// in front of these three.
/// </summary>
public  class ColumnDrawingSettings : StubSettings
                                       , IColumnDrawingSettings
                                       
{
        public ColumnDrawingSettings(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public ColumnDrawingSettings(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }


        
        /// <summary>
        /// Layout and Query name settings classes, while DefaultPageSize is registered as a string.
        /// Nothing here converts it to a number, so a caller needing a count must parse it.
        /// </summary>
        private static readonly SettingInfo[] _settinginfos = new SettingInfo[]{new SettingInfo("Layout",typeof(ElviRa.Web.Settings.LayoutSettings)),
new SettingInfo("Query",typeof(ElviRa.Web.Settings.QuerySettings)),
new SettingInfo("DefaultPageSize",typeof(string))};

        protected override System.Collections.Generic.IEnumerable<SettingsBase.SettingInfo> SettingInfos
        {
            get
            {
                return System.Linq.Enumerable.Concat(_settinginfos, base.SettingInfos);
            }
        }

        public override void FullLoad()
        {
            this.DoLoad(_settinginfos);
            base.FullLoad();
        }

        /// <summary>
        /// Registered as LayoutSettings and cast to ILayoutSettings; the returned object must
        /// implement that interface.
        /// </summary>
        public ILayoutSettings Layout  {get {return (ILayoutSettings)Get(_settinginfos[0]);}}
        
        
        public IQuerySettings Query  {get {return (IQuerySettings)Get(_settinginfos[1]);}}
        
        
        /// <summary>
        /// Returned exactly as stored, with no default or range check applied in this class.
        /// </summary>
        public string DefaultPageSize  {get {return (string)Get(_settinginfos[2]);}}
        
        
        
}

/// <summary>
/// Each class has its own private _settinginfos, so index 0 here means Title, while
/// ColumnDrawingSettings' getters read index 0 of their own table for Layout; the two tables never
/// mix.
/// </summary>
public  sealed class QuickSummarySettings : ColumnDrawingSettings
                                       , IQuickSummarySettings
                                       
{
        public QuickSummarySettings(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public QuickSummarySettings(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }


        
        private static readonly SettingInfo[] _settinginfos = new SettingInfo[]{new SettingInfo("Title",typeof(string)),
new SettingInfo("Expander",typeof(ElviRa.Web.Settings.ExpanderSettings))};

        protected override System.Collections.Generic.IEnumerable<SettingsBase.SettingInfo> SettingInfos
        {
            get
            {
                // Worked order: Title, Expander, then ColumnDrawingSettings' Layout, Query and
                // DefaultPageSize, then the StubSettings entries, because the base getter
                // concatenates onto its own base in turn.
                return System.Linq.Enumerable.Concat(_settinginfos, base.SettingInfos);
            }
        }

        public override void FullLoad()
        {
            // Loading runs from the most derived table down. DoLoad handles Title and Expander,
            // then ColumnDrawingSettings.FullLoad loads Layout, Query and DefaultPageSize before
            // calling StubSettings.FullLoad.
            this.DoLoad(_settinginfos);
            base.FullLoad();
        }

        public string Title  {get {return (string)Get(_settinginfos[0]);}}
        
        
        /// <summary>
        /// Registered as ExpanderSettings and cast to IExpanderSettings on read.
        /// </summary>
        public IExpanderSettings Expander  {get {return (IExpanderSettings)Get(_settinginfos[1]);}}
        
        
        
}

public  sealed class ContextBuilderSettings : StubSettings
                                       , IContextBuilderSettings
                                       
{
        public ContextBuilderSettings(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public ContextBuilderSettings(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }


        
        /// <summary>
        /// AssetTypeSelectionToken is at 0, Mode at 1 and IsVisible at 2; Mode is a plain string,
        /// and nothing here restricts it to particular values.
        /// </summary>
        private static readonly SettingInfo[] _settinginfos = new SettingInfo[]{new SettingInfo("AssetTypeSelectionToken",typeof(string)),
new SettingInfo("Mode",typeof(string)),
new SettingInfo("IsVisible",typeof(ElviRa.Web.Settings.ContextBuilderVisibleInfoSettingsSelfEnum))};

        protected override System.Collections.Generic.IEnumerable<SettingsBase.SettingInfo> SettingInfos
        {
            get
            {
                return System.Linq.Enumerable.Concat(_settinginfos, base.SettingInfos);
            }
        }

        public override void FullLoad()
        {
            this.DoLoad(_settinginfos);
            base.FullLoad();
        }

        /// <summary>
        /// Used as a selection list of asset types for the Asset Browser
        /// </summary>
        public string AssetTypeSelectionToken  {get {return (string)Get(_settinginfos[0]);}}
        
        
        /// <summary>
        /// "admin", or "browser"
        /// </summary>
        public string Mode  {get {return (string)Get(_settinginfos[1]);}}
        
        
        /// <summary>
        /// Returns a ContextBuilderVisibleInfoSettingsSelfEnum, whose ChildType is
        /// ContextBuilderVisibleInfoSettings, so each element pairs an AssetType with a Predicate.
        /// </summary>
        public ContextBuilderVisibleInfoSettingsSelfEnum IsVisible  {get {return (ContextBuilderVisibleInfoSettingsSelfEnum)Get(_settinginfos[2]);}}
        
        
        
}

/// <summary>
/// This is the element class behind ContextBuilderSettings.IsVisible. Like
/// ContainerContentSettings, ConditionalMessageSettings and SystemConfigCheckboxSettings, it
/// derives from FixedSettingsBase rather than StubSettings.
/// </summary>
public  sealed class ContextBuilderVisibleInfoSettings : FixedSettingsBase
                                       , IContextBuilderVisibleInfoSettings
                                       
{
        public ContextBuilderVisibleInfoSettings(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public ContextBuilderVisibleInfoSettings(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }


        
        /// <summary>
        /// AssetType is at 0 and Predicate at 1; both are kept as strings, and no predicate is
        /// evaluated in this class.
        /// </summary>
        private static readonly SettingInfo[] _settinginfos = new SettingInfo[]{new SettingInfo("AssetType",typeof(string)),
new SettingInfo("Predicate",typeof(string))};

        protected override System.Collections.Generic.IEnumerable<SettingsBase.SettingInfo> SettingInfos
        {
            get
            {
                return System.Linq.Enumerable.Concat(_settinginfos, base.SettingInfos);
            }
        }

        public override void FullLoad()
        {
            this.DoLoad(_settinginfos);
            base.FullLoad();
        }

        /// <summary>
        /// AssetType in the set {"Organization", "Team", "Rest"} that selects ContainerContentSettings
        /// </summary>
        public string AssetType  {get {return (string)Get(_settinginfos[0]);}}
        
        
        /// <summary>
        /// Conditional evaluation, this information is only visible if this predicate evaluates to true.
        /// </summary>
        public string Predicate  {get {return (string)Get(_settinginfos[1]);}}
        
        
        
}

public  sealed class CalculationSettings : StubSettings
                                       , ICalculationSettings
                                       
{
        public CalculationSettings(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public CalculationSettings(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }


        
        /// <summary>
        /// NewFilter is registered as FilterSettings and read back as IFilterSettings;
        /// CalculatorToken is at index 1.
        /// </summary>
        private static readonly SettingInfo[] _settinginfos = new SettingInfo[]{new SettingInfo("NewFilter",typeof(ElviRa.Web.Settings.FilterSettings)),
new SettingInfo("CalculatorToken",typeof(string))};

        protected override System.Collections.Generic.IEnumerable<SettingsBase.SettingInfo> SettingInfos
        {
            get
            {
                return System.Linq.Enumerable.Concat(_settinginfos, base.SettingInfos);
            }
        }

        public override void FullLoad()
        {
            this.DoLoad(_settinginfos);
            base.FullLoad();
        }

        /// <summary>
        /// The cast requires the stored object to implement IFilterSettings.
        /// </summary>
        public IFilterSettings NewFilter  {get {return (IFilterSettings)Get(_settinginfos[0]);}}
        
        
        public string CalculatorToken  {get {return (string)Get(_settinginfos[1]);}}
        
        
        
}

public  sealed class DoomsdaySettings : StubSettings
                                       , IDoomsdaySettings
                                       
{
        public DoomsdaySettings(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public DoomsdaySettings(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }


        
        /// <summary>
        /// A single ErrorText entry, read through index 0.
        /// </summary>
        private static readonly SettingInfo[] _settinginfos = new SettingInfo[]{new SettingInfo("ErrorText",typeof(string))};

        protected override System.Collections.Generic.IEnumerable<SettingsBase.SettingInfo> SettingInfos
        {
            get
            {
                return System.Linq.Enumerable.Concat(_settinginfos, base.SettingInfos);
            }
        }

        public override void FullLoad()
        {
            this.DoLoad(_settinginfos);
            base.FullLoad();
        }

        public string ErrorText  {get {return (string)Get(_settinginfos[0]);}}
        
        
        
}

public  sealed class SystemConfigSettings : StubSettings
                                       , ISystemConfigSettings
                                       
{
        public SystemConfigSettings(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public SystemConfigSettings(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }


        
        /// <summary>
        /// This is the top of a three-level chain: Checkboxes yields SystemConfigCheckboxSettings
        /// elements, and each of their Messages yields ConditionalMessageSettings elements.
        /// </summary>
        private static readonly SettingInfo[] _settinginfos = new SettingInfo[]{new SettingInfo("Checkboxes",typeof(ElviRa.Web.Settings.SystemConfigCheckboxSettingsSelfEnum))};

        protected override System.Collections.Generic.IEnumerable<SettingsBase.SettingInfo> SettingInfos
        {
            get
            {
                return System.Linq.Enumerable.Concat(_settinginfos, base.SettingInfos);
            }
        }

        public override void FullLoad()
        {
            this.DoLoad(_settinginfos);
            base.FullLoad();
        }

        /// <summary>
        /// Typed as the concrete SystemConfigCheckboxSettingsSelfEnum, so no interface cast is
        /// involved here.
        /// </summary>
        public SystemConfigCheckboxSettingsSelfEnum Checkboxes  {get {return (SystemConfigCheckboxSettingsSelfEnum)Get(_settinginfos[0]);}}
        
        
        
}

public  sealed class ConditionalMessageSettings : FixedSettingsBase
                                       , IConditionalMessageSettings
                                       
{
        public ConditionalMessageSettings(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public ConditionalMessageSettings(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }


        
        /// <summary>
        /// One Predicate entry per message, at index 0; any further entries come only from the
        /// FixedSettingsBase part of SettingInfos.
        /// </summary>
        private static readonly SettingInfo[] _settinginfos = new SettingInfo[]{new SettingInfo("Predicate",typeof(string))};

        protected override System.Collections.Generic.IEnumerable<SettingsBase.SettingInfo> SettingInfos
        {
            get
            {
                return System.Linq.Enumerable.Concat(_settinginfos, base.SettingInfos);
            }
        }

        public override void FullLoad()
        {
            this.DoLoad(_settinginfos);
            base.FullLoad();
        }

        public string Predicate  {get {return (string)Get(_settinginfos[0]);}}
        
        
        
}

public  sealed class SystemConfigCheckboxSettings : FixedSettingsBase
                                       , ISystemConfigCheckboxSettings
                                       
{
        public SystemConfigCheckboxSettings(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public SystemConfigCheckboxSettings(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }


        
        /// <summary>
        /// Messages at 0 is the only nested entry. LicensedFeature, FeatureConfigType, DisableIf
        /// and DisabledTooltip at 1 to 4 are strings, and none of them is evaluated in this class.
        /// </summary>
        private static readonly SettingInfo[] _settinginfos = new SettingInfo[]{new SettingInfo("Messages",typeof(ElviRa.Web.Settings.ConditionalMessageSettingsSelfEnum)),
new SettingInfo("LicensedFeature",typeof(string)),
new SettingInfo("FeatureConfigType",typeof(string)),
new SettingInfo("DisableIf",typeof(string)),
new SettingInfo("DisabledTooltip",typeof(string))};

        protected override System.Collections.Generic.IEnumerable<SettingsBase.SettingInfo> SettingInfos
        {
            get
            {
                return System.Linq.Enumerable.Concat(_settinginfos, base.SettingInfos);
            }
        }

        public override void FullLoad()
        {
            this.DoLoad(_settinginfos);
            base.FullLoad();
        }

        /// <summary>
        /// Conditional messages that exist on this checkbox
        /// </summary>
        public ConditionalMessageSettingsSelfEnum Messages  {get {return (ConditionalMessageSettingsSelfEnum)Get(_settinginfos[0]);}}
        
        
        /// <summary>
        /// For Licensed Features, this is the Conditional Predicate Attribute that decides availability
        /// </summary>
        public string LicensedFeature  {get {return (string)Get(_settinginfos[1]);}}
        
        
        /// <summary>
        /// For LicensedFeatures, This is the configuration query evaluated for the feature
        /// </summary>
        public string FeatureConfigType  {get {return (string)Get(_settinginfos[2]);}}
        
        
        /// <summary>
        /// Each item in this predicate that is false will disable the checkbox, if it's true then it's enabled
        /// </summary>
        public string DisableIf  {get {return (string)Get(_settinginfos[3]);}}
        
        
        /// <summary>
        /// This is the tooltip that will be shown by default if the checkbox is disabled, unless a more specific message applies
        /// </summary>
        public string DisabledTooltip  {get {return (string)Get(_settinginfos[4]);}}
        
        
        
}

public  sealed class ContextListSettings : BaseGadgetSettings
                                       , IContextListSettings
                                       
{
        public ContextListSettings(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public ContextListSettings(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }


        
        /// <summary>
        /// Title is at 0, followed by the add, edit and delete control entries at 1 to 3, all
        /// strings.
        /// </summary>
        private static readonly SettingInfo[] _settinginfos = new SettingInfo[]{new SettingInfo("Title",typeof(string)),
new SettingInfo("AddControl",typeof(string)),
new SettingInfo("EditControl",typeof(string)),
new SettingInfo("DeleteControl",typeof(string))};

        protected override System.Collections.Generic.IEnumerable<SettingsBase.SettingInfo> SettingInfos
        {
            get
            {
                return System.Linq.Enumerable.Concat(_settinginfos, base.SettingInfos);
            }
        }

        public override void FullLoad()
        {
            this.DoLoad(_settinginfos);
            base.FullLoad();
        }

        public string Title  {get {return (string)Get(_settinginfos[0]);}}
        
        
        public string AddControl  {get {return (string)Get(_settinginfos[1]);}}
        
        
        public string EditControl  {get {return (string)Get(_settinginfos[2]);}}
        
        
        public string DeleteControl  {get {return (string)Get(_settinginfos[3]);}}
        
        
        
}

/// <summary>
/// Its type argument is the interface IQuerySettings, while ChildType returns the concrete
/// QuerySettings. Changing one without the other would leave the element type and the named class
/// out of step.
/// </summary>
public  sealed  class QuerySettingsChildEnum : SettingsChildEnum<IQuerySettings>
{
        public QuerySettingsChildEnum(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public QuerySettingsChildEnum(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }

        protected override System.Type ChildType
        {
            get
            {
                // ChildType is the only member these collection classes override; the rest of
                // their behaviour lives in the unlisted base classes.
                return typeof(ElviRa.Web.Settings.QuerySettings);
            }
        }

}

public  sealed  class ActionLinkSettingsChildEnum : SettingsChildEnum<IActionLinkSettings>
{
        public ActionLinkSettingsChildEnum(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public ActionLinkSettingsChildEnum(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }

        protected override System.Type ChildType
        {
            get
            {
                return typeof(ElviRa.Web.Settings.ActionLinkSettings);
            }
        }

}

/// <summary>
/// In this nested collection, both the type argument and ChildType are the concrete
/// ActionLinkSettingsChildEnum, so each element is itself a collection of IActionLinkSettings;
/// ActionMenuSettings.Links registers this type.
/// </summary>
public  sealed  class ActionLinkSettingsChildEnumChildEnum : SettingsChildEnum<ElviRa.Web.Settings.ActionLinkSettingsChildEnum>
{
        public ActionLinkSettingsChildEnumChildEnum(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public ActionLinkSettingsChildEnumChildEnum(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }

        protected override System.Type ChildType
        {
            get
            {
                return typeof(ElviRa.Web.Settings.ActionLinkSettingsChildEnum);
            }
        }

}

/// <summary>
/// Derives from SettingsSelfEnum rather than SettingsChildEnum; apart from that base, its body is
/// the same ChildType override as the ChildEnum classes.
/// </summary>
public  sealed  class OnTopicSettingsSelfEnum : SettingsSelfEnum<IOnTopicSettings>
{
        public OnTopicSettingsSelfEnum(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public OnTopicSettingsSelfEnum(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }

        protected override System.Type ChildType
        {
            get
            {
                return typeof(ElviRa.Web.Settings.OnTopicSettings);
            }
        }

}

public  sealed  class PaneSettingsChildEnum : SettingsChildEnum<IPaneSettings>
{
        public PaneSettingsChildEnum(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public PaneSettingsChildEnum(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }

        protected override System.Type ChildType
        {
            get
            {
                return typeof(ElviRa.Web.Settings.PaneSettings);
            }
        }

}

public  sealed  class ColumnLayoutSettingsSelfEnum : SettingsSelfEnum<IColumnLayoutSettings>
{
        public ColumnLayoutSettingsSelfEnum(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public ColumnLayoutSettingsSelfEnum(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }

        protected override System.Type ChildType
        {
            get
            {
                return typeof(ElviRa.Web.Settings.ColumnLayoutSettings);
            }
        }

}

/// <summary>
/// Its elements are ContainerContentSettings, each read as Content and VisiblePredicate.
/// </summary>
public  sealed  class ContainerContentSettingsSelfEnum : SettingsSelfEnum<IContainerContentSettings>
{
        public ContainerContentSettingsSelfEnum(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public ContainerContentSettingsSelfEnum(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }

        protected override System.Type ChildType
        {
            get
            {
                return typeof(ElviRa.Web.Settings.ContainerContentSettings);
            }
        }

}

public  sealed  class PredicateTitleSettingsSelfEnum : SettingsSelfEnum<IPredicateTitleSettings>
{
        public PredicateTitleSettingsSelfEnum(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public PredicateTitleSettingsSelfEnum(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }

        protected override System.Type ChildType
        {
            get
            {
                return typeof(ElviRa.Web.Settings.PredicateTitleSettings);
            }
        }

}

public  sealed  class DetailPaneSettingsChildEnum : SettingsChildEnum<IDetailPaneSettings>
{
        public DetailPaneSettingsChildEnum(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public DetailPaneSettingsChildEnum(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }

        protected override System.Type ChildType
        {
            get
            {
                return typeof(ElviRa.Web.Settings.DetailPaneSettings);
            }
        }

}

public  sealed  class AttributePredicateSettingsChildEnum : SettingsChildEnum<IAttributePredicateSettings>
{
        public AttributePredicateSettingsChildEnum(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public AttributePredicateSettingsChildEnum(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }

        protected override System.Type ChildType
        {
            get
            {
                return typeof(ElviRa.Web.Settings.AttributePredicateSettings);
            }
        }

}

/// <summary>
/// ContextBuilderSettings registers its IsVisible entry with this collection type.
/// </summary>
public  sealed  class ContextBuilderVisibleInfoSettingsSelfEnum : SettingsSelfEnum<IContextBuilderVisibleInfoSettings>
{
        public ContextBuilderVisibleInfoSettingsSelfEnum(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public ContextBuilderVisibleInfoSettingsSelfEnum(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }

        protected override System.Type ChildType
        {
            get
            {
                return typeof(ElviRa.Web.Settings.ContextBuilderVisibleInfoSettings);
            }
        }

}

/// <summary>
/// SystemConfigSettings registers its Checkboxes entry with this collection type.
/// </summary>
public  sealed  class SystemConfigCheckboxSettingsSelfEnum : SettingsSelfEnum<ISystemConfigCheckboxSettings>
{
        public SystemConfigCheckboxSettingsSelfEnum(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public SystemConfigCheckboxSettingsSelfEnum(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }

        protected override System.Type ChildType
        {
            get
            {
                return typeof(ElviRa.Web.Settings.SystemConfigCheckboxSettings);
            }
        }

}

/// <summary>
/// SystemConfigCheckboxSettings registers its Messages entry with this collection type, which is
/// the innermost level of the Checkboxes chain.
/// </summary>
public  sealed  class ConditionalMessageSettingsSelfEnum : SettingsSelfEnum<IConditionalMessageSettings>
{
        public ConditionalMessageSettingsSelfEnum(ElviRa.Profile.IProfile profile) : base(profile)
        {
        }

        public ConditionalMessageSettingsSelfEnum(ElviRa.Profile.IProfile profile, System.Collections.IDictionary items) : base(profile, items)
        {
        }

        protected override System.Type ChildType
        {
            get
            {
                // This must name a class usable as IConditionalMessageSettings, the type argument
                // of this collection.
                return typeof(ElviRa.Web.Settings.ConditionalMessageSettings);
            }
        }

}
}
