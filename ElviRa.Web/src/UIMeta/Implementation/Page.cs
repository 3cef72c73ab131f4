/*
 * Holds in-memory state for UI metadata entities (pages, layouts, menus, action items) and
 * per-user settings, each backed by a class derived from EntityImpl<T> that is built from an id
 * and an IEntityRepository. Every property setter compares the new value with the stored one,
 * returns early when they are equal, and otherwise stores it and calls AnnounceChanged, so changes
 * are reported only when something differs. Collections are created once in constructors and
 * exposed without setters, so callers edit the same instance in place. Two links need extra care:
 * a page's ParentMenu is kept in step with that menu's item list through IMenu and IMenuItem
 * calls, and PageClicks entries live in an index keyed by PageID, which raises before and after
 * events when the key changes.
 */
namespace ElviRa.Web.UIMeta.Implementation {
    using System;
    using System.Collections.Generic;
    using ElviRa.Web.Util;
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;
    
    
    /// <summary>
    /// Pairs this class with the RedirectToIceNinePage entity type given in the attribute. The
    /// page's settings are kept as plain fields with no validation. Because the class also
    /// implements IMenuItem, a Menu can hold it as an item, and ParentMenu tracks which menu that
    /// is.
    /// </summary>
    [ImplementsEntity(typeof(RedirectToIceNinePage))]
    internal sealed class RedirectToIceNinePageImpl : EntityImpl<RedirectToIceNinePage>, RedirectToIceNinePage, IRedirectToIceNinePage, IMenuItem {
        
        private string _Controller;
        
        private string _Action;
        
        private PageLayout _Layout;
        
        private string _Concept;
        
        private bool _IsPopup;
        
        private bool _HasPrintOption;
        
        private DisplayMode _DisplayMode;
        
        private Menu _Reports;
        
        private string _Title;
        
        private string _Description;
        
        private string _HelpTopic;
        
        private Page _RedirectIfInvisible;
        
        private string _Color;
        
        private string _IconName;
        
        private string _CssClass;
        
        private Menu _ParentMenu;
        
        private Predicate _VisibleIf;
        
        public RedirectToIceNinePageImpl(string id, IEntityRepository repository) : 
                base(id, repository) {
        }
        
        /// <summary>
        /// The setter pattern used throughout the file: string == compares by content, so assigning
        /// an equal but distinct string instance returns early and announces nothing. Null to null
        /// also returns early, while null to "" counts as a change.
        /// </summary>
        public string Controller {
            get {
                return this._Controller;
            }
            set {
                if ((value == this._Controller)) {
                    return;
                }
                this._Controller = value;
                this.AnnounceChanged();
            }
        }
        
        public string Action {
            get {
                return this._Action;
            }
            set {
                if ((value == this._Action)) {
                    return;
                }
                this._Action = value;
                this.AnnounceChanged();
            }
        }
        
        /// <summary>
        /// Holds a single PageLayout reference. Setting it replaces the reference and does nothing
        /// to the layout object itself.
        /// </summary>
        public PageLayout Layout {
            get {
                return this._Layout;
            }
            set {
                if ((value == this._Layout)) {
                    return;
                }
                this._Layout = value;
                this.AnnounceChanged();
            }
        }
        
        public string Concept {
            get {
                return this._Concept;
            }
            set {
                if ((value == this._Concept)) {
                    return;
                }
                this._Concept = value;
                this.AnnounceChanged();
            }
        }
        
        public bool IsPopup {
            get {
                return this._IsPopup;
            }
            set {
                if ((value == this._IsPopup)) {
                    return;
                }
                this._IsPopup = value;
                this.AnnounceChanged();
            }
        }
        
        public bool HasPrintOption {
            get {
                return this._HasPrintOption;
            }
            set {
                if ((value == this._HasPrintOption)) {
                    return;
                }
                this._HasPrintOption = value;
                this.AnnounceChanged();
            }
        }
        
        public DisplayMode DisplayMode {
            get {
                return this._DisplayMode;
            }
            set {
                if ((value == this._DisplayMode)) {
                    return;
                }
                this._DisplayMode = value;
                this.AnnounceChanged();
            }
        }
        
        /// <summary>
        /// Stored as a plain Menu reference. Unlike ParentMenu, assigning it never calls
        /// RemoveFromItems or AddToItems, so the menu's own item list is left unchanged.
        /// </summary>
        public Menu Reports {
            get {
                return this._Reports;
            }
            set {
                if ((value == this._Reports)) {
                    return;
                }
                this._Reports = value;
                this.AnnounceChanged();
            }
        }
        
        public string Title {
            get {
                return this._Title;
            }
            set {
                if ((value == this._Title)) {
                    return;
                }
                this._Title = value;
                this.AnnounceChanged();
            }
        }
        
        public string Description {
            get {
                return this._Description;
            }
            set {
                if ((value == this._Description)) {
                    return;
                }
                this._Description = value;
                this.AnnounceChanged();
            }
        }
        
        public string HelpTopic {
            get {
                return this._HelpTopic;
            }
            set {
                if ((value == this._HelpTopic)) {
                    return;
                }
                this._HelpTopic = value;
                this.AnnounceChanged();
            }
        }
        
        /// <summary>
        /// Holds a Page reference as given. No link back to this page is recorded on the target,
        /// and the target may be any page, including this one.
        /// </summary>
        public Page RedirectIfInvisible {
            get {
                return this._RedirectIfInvisible;
            }
            set {
                if ((value == this._RedirectIfInvisible)) {
                    return;
                }
                this._RedirectIfInvisible = value;
                this.AnnounceChanged();
            }
        }
        
        public string Color {
            get {
                return this._Color;
            }
            set {
                if ((value == this._Color)) {
                    return;
                }
                this._Color = value;
                this.AnnounceChanged();
            }
        }
        
        public string IconName {
            get {
                return this._IconName;
            }
            set {
                if ((value == this._IconName)) {
                    return;
                }
                this._IconName = value;
                this.AnnounceChanged();
            }
        }
        
        public string CssClass {
            get {
                return this._CssClass;
            }
            set {
                if ((value == this._CssClass)) {
                    return;
                }
                this._CssClass = value;
                this.AnnounceChanged();
            }
        }
        
        /// <summary>
        /// Keeps both sides of the menu–item link in step. The old menu drops this item, the field
        /// moves, and then the new menu gains it. Assigning null detaches the item from its current
        /// menu and leaves it in none.
        /// </summary>
        public Menu ParentMenu {
            get {
                return this._ParentMenu;
            }
            set {
                if ((value == this._ParentMenu)) {
                    return;
                }
                // The item is removed from the old menu before the field changes, so it is never
                // listed in two menus' items at once.
                if ((this._ParentMenu != null)) {
                    ((IMenu)this._ParentMenu).RemoveFromItems(this);
                }
                // The field is set before AddToItems runs. If AddToItems calls back into
                // IMenuItem.AddToParentMenu with the same menu, that call finds the field already
                // equal and does nothing, so there is no second removal and no loop.
                this._ParentMenu = value;
                if ((this._ParentMenu != null)) {
                    ((IMenu)this._ParentMenu).AddToItems(this);
                }
                this.AnnounceChanged();
            }
        }
        
        /// <summary>
        /// Menu-side path for moving this item. If value differs from the current parent, the old
        /// parent (if any) is told to drop the item and the field is set to value. AddToItems is
        /// not called on value and AnnounceChanged is not raised, so updating value's item list is
        /// left to the caller. Example: parent A, AddToParentMenu(B) calls A.RemoveFromItems(this)
        /// and the parent becomes B. Calling AddToParentMenu(B) again does nothing.
        /// </summary>
        void IMenuItem.AddToParentMenu(Menu value) {
            if ((this._ParentMenu != value)) {
                if ((this._ParentMenu != null)) {
                    ((IMenu)this._ParentMenu).RemoveFromItems(this);
                }
                this._ParentMenu = value;
            }
        }
        
        /// <summary>
        /// Clears the parent only when the given menu is the current one, so a stale call for a
        /// menu the item has already left is ignored. Example: parent B, RemoveFromParentMenu(A)
        /// leaves B in place. The menu is not called, and no change is announced.
        /// </summary>
        void IMenuItem.RemoveFromParentMenu(Menu value) {
            if ((this._ParentMenu == value)) {
                this._ParentMenu = null;
            }
        }
        
        /// <summary>
        /// A Predicate reference stored as given. This class never evaluates it.
        /// </summary>
        public Predicate VisibleIf {
            get {
                return this._VisibleIf;
            }
            set {
                if ((value == this._VisibleIf)) {
                    return;
                }
                this._VisibleIf = value;
                this.AnnounceChanged();
            }
        }
    }
    
    /// <summary>
    /// A layout entity with two independent flags, both false until set.
    /// </summary>
    [ImplementsEntity(typeof(DefaultPageLayout))]
    internal sealed class DefaultPageLayoutImpl : EntityImpl<DefaultPageLayout>, DefaultPageLayout, IDefaultPageLayout {
        
        private bool _HideProjectBar;
        
        private bool _HideSidebar;
        
        public DefaultPageLayoutImpl(string id, IEntityRepository repository) : 
                base(id, repository) {
        }
        
        public bool HideProjectBar {
            get {
                return this._HideProjectBar;
            }
            set {
                if ((value == this._HideProjectBar)) {
                    return;
                }
                this._HideProjectBar = value;
                this.AnnounceChanged();
            }
        }
        
        public bool HideSidebar {
            get {
                return this._HideSidebar;
            }
            set {
                if ((value == this._HideSidebar)) {
                    return;
                }
                this._HideSidebar = value;
                this.AnnounceChanged();
            }
        }
    }
    
    /// <summary>
    /// Has no state of its own beyond what EntityImpl holds. It exists so that this layout kind can
    /// be created and referenced as an entity.
    /// </summary>
    [ImplementsEntity(typeof(BarePageLayout))]
    internal sealed class BarePageLayoutImpl : EntityImpl<BarePageLayout>, BarePageLayout, IBarePageLayout {
        
        public BarePageLayoutImpl(string id, IEntityRepository repository) : 
                base(id, repository) {
        }
    }
    
    /// <summary>
    /// Holds a single page identifier as a plain string. Nothing here checks that it names an
    /// existing page.
    /// </summary>
    [ImplementsEntity(typeof(MenuCustomization))]
    internal sealed class MenuCustomizationImpl : EntityImpl<MenuCustomization>, MenuCustomization, IMenuCustomization {
        
        private string _SelectedPage;
        
        public MenuCustomizationImpl(string id, IEntityRepository repository) : 
                base(id, repository) {
        }
        
        public string SelectedPage {
            get {
                return this._SelectedPage;
            }
            set {
                if ((value == this._SelectedPage)) {
                    return;
                }
                this._SelectedPage = value;
                this.AnnounceChanged();
            }
        }
    }
    
    /// <summary>
    /// Records one time value per visit entity. UserSettingsCustomizationImpl collects these in its
    /// ReportPageVisits vector.
    /// </summary>
    [ImplementsEntity(typeof(PageVisit))]
    internal sealed class PageVisitImpl : EntityImpl<PageVisit>, PageVisit, IPageVisit {
        
        private DateTime _LastTimeUtc;
        
        public PageVisitImpl(string id, IEntityRepository repository) : 
                base(id, repository) {
        }
        
        /// <summary>
        /// DateTime == compares ticks only and ignores Kind. A Local and a Utc value with the same
        /// ticks count as equal, so no change is announced even though the Kind differs.
        /// </summary>
        public DateTime LastTimeUtc {
            get {
                return this._LastTimeUtc;
            }
            set {
                if ((value == this._LastTimeUtc)) {
                    return;
                }
                this._LastTimeUtc = value;
                this.AnnounceChanged();
            }
        }
    }
    
    /// <summary>
    /// A click counter for one page. It is filed in UserSettingsCustomizationImpl's PageClicksIndex
    /// under its PageID, which is why PageID raises key-change events and the other properties do
    /// not.
    /// </summary>
    [ImplementsEntity(typeof(PageClicks))]
    internal sealed class PageClicksImpl : EntityImpl<PageClicks>, PageClicks, IPageClicks {
        
        private string _PageID;
        
        private int _Count;
        
        private DateTime _LastTimeUtc;
        
        public PageClicksImpl(string id, IEntityRepository repository) : 
                base(id, repository) {
        }
        
        public string PageID {
            get {
                return this._PageID;
            }
            // A key change is bracketed by Before and After events, both carrying the old
            // key and the new key. This lets the owning index find the entry under its old key and
            // file it again under the new one. Assigning the field without these events would
            // leave the entry filed under a stale key.
            set {
                if ((value == this._PageID)) {
                    return;
                }
                string oldKey = this._PageID;
                if ((this.PageIDChange != null)) {
                    this.PageIDChange(this, oldKey, value, ChangePhase.Before);
                }
                // The field changes only between the two phases. Before handlers still read the
                // old PageID, and After handlers read the new one.
                this._PageID = value;
                if ((this.PageIDChange != null)) {
                    this.PageIDChange(this, oldKey, value, ChangePhase.After);
                }
                this.AnnounceChanged();
            }
        }
        
        /// <summary>
        /// Subscribers receive the entity, the old key, the new key and the phase. Because the
        /// event is read again after the field changes, a handler removed during the Before phase
        /// is not called for After.
        /// </summary>
        public event KeyChange<string> PageIDChange;
        
        /// <summary>
        /// No range check is applied. Zero, negatives and int.MaxValue are all stored as given.
        /// Incrementing is left to callers, which read Count and assign Count + 1.
        /// </summary>
        public int Count {
            get {
                return this._Count;
            }
            set {
                if ((value == this._Count)) {
                    return;
                }
                this._Count = value;
                this.AnnounceChanged();
            }
        }
        
        public DateTime LastTimeUtc {
            get {
                return this._LastTimeUtc;
            }
            set {
                if ((value == this._LastTimeUtc)) {
                    return;
                }
                this._LastTimeUtc = value;
                this.AnnounceChanged();
            }
        }
    }
    
    /// <summary>
    /// Per-user settings with a selected page and a numeric limit. Both are stored without
    /// validation.
    /// </summary>
    [ImplementsEntity(typeof(UserSettings))]
    internal sealed class UserSettingsImpl : EntityImpl<UserSettings>, UserSettings, IUserSettings {
        
        private string _SelectedPage;
        
        private int _MaxReportPageVisitCount;
        
        public UserSettingsImpl(string id, IEntityRepository repository) : 
                base(id, repository) {
        }
        
        public string SelectedPage {
            get {
                return this._SelectedPage;
            }
            set {
                if ((value == this._SelectedPage)) {
                    return;
                }
                this._SelectedPage = value;
                this.AnnounceChanged();
            }
        }
        
        /// <summary>
        /// Stored as any int, including zero or negative. Nothing in this class uses the value to
        /// limit a list.
        /// </summary>
        public int MaxReportPageVisitCount {
            get {
                return this._MaxReportPageVisitCount;
            }
            set {
                if ((value == this._MaxReportPageVisitCount)) {
                    return;
                }
                this._MaxReportPageVisitCount = value;
                this.AnnounceChanged();
            }
        }
    }
    
    /// <summary>
    /// Per-user UI preferences. Many flags are Nullable&lt;bool&gt;, so "never set" (null) stays
    /// distinct from an explicit false. It also owns two entity vectors, one value vector and a
    /// keyed index of PageClicks, all created in the constructor and never replaced.
    /// </summary>
    [ImplementsEntity(typeof(UserSettingsCustomization))]
    internal sealed class UserSettingsCustomizationImpl : EntityImpl<UserSettingsCustomization>, UserSettingsCustomization, IUserSettingsCustomization {
        
        private string _SelectedPage;
        
        /// <summary>
        /// Created once in the constructor and exposed through ReportPageVisits. Callers add and
        /// remove entries on this instance rather than assigning a new list.
        /// </summary>
        private readonly ReportPageVisitsVector _ReportPageVisits;
        
        private Oid _LastVisitedLink;
        
        private Nullable<bool> _NotificationIconEnabled;
        
        private Nullable<bool> _SendConversationEmails;
        
        private Nullable<bool> _ToasterEnabled;
        
        /// <summary>
        /// Holds plain Oid values rather than entities. It is built with only the repository, not
        /// an owner, so its items are not tied back to this entity.
        /// </summary>
        private ValueVector<Oid> _ExpandedIterationBuckets;
        
        private Nullable<bool> _IsSidebarCollapsed;
        
        private readonly RecentFiltersVector _RecentFilters;
        
        private Nullable<bool> _ShowProjectPath;
        
        private Nullable<bool> _UseDarkTheme;
        
        private Nullable<bool> _SuperSearchEnabled;
        
        private Nullable<bool> _AIMEnabled;
        
        private string _ExperimentalFeatures;
        
        private string _FontFamily;
        
        private string _FontSize;
        
        private Nullable<bool> _ShowSubmenu;
        
        private Nullable<bool> _HasVisitedTeamRoom;
        
        private Nullable<bool> _HasVisitedPlanningRoom;
        
        private string _RecentStream;
        
        private bool _UseClassicEpicTree;
        
        /// <summary>
        /// Maps page ids to PageClicks entries. The key of each entry comes from
        /// PageClicksIndex.GetKey, which reads the entry's PageID.
        /// </summary>
        private readonly PageClicksIndex _PageClicks;
        
        private string _SelectedEpicCategory;
        
        private string _SelectedEpicOwnerFilter;
        
        private bool _ShowPlanned;
        
        /// <summary>
        /// Each collection is built here exactly once. The getters hand out these same instances,
        /// so their contents persist for the life of the entity.
        /// </summary>
        public UserSettingsCustomizationImpl(string id, IEntityRepository repository) : 
                base(id, repository) {
            // The entity vectors and the index receive this object as their owner, along with the
            // repository.
            this._ReportPageVisits = new ReportPageVisitsVector(this, repository);
            this._ExpandedIterationBuckets = new ValueVector<Oid>(repository);
            this._RecentFilters = new RecentFiltersVector(this, repository);
            this._PageClicks = new PageClicksIndex(this, repository);
        }
        
        public string SelectedPage {
            get {
                return this._SelectedPage;
            }
            set {
                if ((value == this._SelectedPage)) {
                    return;
                }
                this._SelectedPage = value;
                this.AnnounceChanged();
            }
        }
        
        /// <summary>
        /// There is no setter. Callers change the list through the returned Vector, and the field
        /// itself is readonly.
        /// </summary>
        public Vector<PageVisit> ReportPageVisits {
            get {
                return this._ReportPageVisits;
            }
        }
        
        public Oid LastVisitedLink {
            get {
                return this._LastVisitedLink;
            }
            set {
                if ((value == this._LastVisitedLink)) {
                    return;
                }
                this._LastVisitedLink = value;
                this.AnnounceChanged();
            }
        }
        
        public Nullable<bool> NotificationIconEnabled {
            get {
                return this._NotificationIconEnabled;
            }
            set {
                // A nullable value counts as unchanged only when both the value and HasValue
                // match. Example: stored null, new false: GetValueOrDefault is false on both
                // sides, but HasValue differs (false vs true), so false is stored and announced.
                // Stored true, new true: both parts match and the setter returns.
                if (((value.GetValueOrDefault() == this._NotificationIconEnabled.GetValueOrDefault()) 
                            && (value.HasValue == this._NotificationIconEnabled.HasValue))) {
                    return;
                }
                this._NotificationIconEnabled = value;
                this.AnnounceChanged();
            }
        }
        
        public Nullable<bool> SendConversationEmails {
            get {
                return this._SendConversationEmails;
            }
            set {
                if (((value.GetValueOrDefault() == this._SendConversationEmails.GetValueOrDefault()) 
                            && (value.HasValue == this._SendConversationEmails.HasValue))) {
                    return;
                }
                this._SendConversationEmails = value;
                this.AnnounceChanged();
            }
        }
        
        public Nullable<bool> ToasterEnabled {
            get {
                return this._ToasterEnabled;
            }
            set {
                if (((value.GetValueOrDefault() == this._ToasterEnabled.GetValueOrDefault()) 
                            && (value.HasValue == this._ToasterEnabled.HasValue))) {
                    return;
                }
                this._ToasterEnabled = value;
                this.AnnounceChanged();
            }
        }
        
        public Vector<Oid> ExpandedIterationBuckets {
            get {
                return this._ExpandedIterationBuckets;
            }
        }
        
        /// <summary>
        /// Three states are possible: null (never set), false and true. Moving from null to false
        /// is a real change under the comparison above.
        /// </summary>
        public Nullable<bool> IsSidebarCollapsed {
            get {
                return this._IsSidebarCollapsed;
            }
            set {
                if (((value.GetValueOrDefault() == this._IsSidebarCollapsed.GetValueOrDefault()) 
                            && (value.HasValue == this._IsSidebarCollapsed.HasValue))) {
                    return;
                }
                this._IsSidebarCollapsed = value;
                this.AnnounceChanged();
            }
        }
        
        /// <summary>
        /// Holds NavigationFilter entities in order of insertion. No size cap or deduplication is
        /// applied in this class.
        /// </summary>
        public Vector<NavigationFilter> RecentFilters {
            get {
                return this._RecentFilters;
            }
        }
        
        public Nullable<bool> ShowProjectPath {
            get {
                return this._ShowProjectPath;
            }
            set {
                if (((value.GetValueOrDefault() == this._ShowProjectPath.GetValueOrDefault()) 
                            && (value.HasValue == this._ShowProjectPath.HasValue))) {
                    return;
                }
                this._ShowProjectPath = value;
                this.AnnounceChanged();
            }
        }
        
        public Nullable<bool> UseDarkTheme {
            get {
                return this._UseDarkTheme;
            }
            set {
                if (((value.GetValueOrDefault() == this._UseDarkTheme.GetValueOrDefault()) 
                            && (value.HasValue == this._UseDarkTheme.HasValue))) {
                    return;
                }
                this._UseDarkTheme = value;
                this.AnnounceChanged();
            }
        }
        
        public Nullable<bool> SuperSearchEnabled {
            get {
                return this._SuperSearchEnabled;
            }
            set {
                if (((value.GetValueOrDefault() == this._SuperSearchEnabled.GetValueOrDefault()) 
                            && (value.HasValue == this._SuperSearchEnabled.HasValue))) {
                    return;
                }
                this._SuperSearchEnabled = value;
                this.AnnounceChanged();
            }
        }
        
        public Nullable<bool> AIMEnabled {
            get {
                return this._AIMEnabled;
            }
            set {
                if (((value.GetValueOrDefault() == this._AIMEnabled.GetValueOrDefault()) 
                            && (value.HasValue == this._AIMEnabled.HasValue))) {
                    return;
                }
                this._AIMEnabled = value;
                this.AnnounceChanged();
            }
        }
        
        /// <summary>
        /// Kept as one opaque string. This class neither parses nor splits it.
        /// </summary>
        public string ExperimentalFeatures {
            get {
                return this._ExperimentalFeatures;
            }
            set {
                if ((value == this._ExperimentalFeatures)) {
                    return;
                }
                this._ExperimentalFeatures = value;
                this.AnnounceChanged();
            }
        }
        
        /// <summary>
        /// Stored as given, with no check on the font name. FontSize below is likewise kept as a
        /// string rather than a number.
        /// </summary>
        public string FontFamily {
            get {
                return this._FontFamily;
            }
            set {
                if ((value == this._FontFamily)) {
                    return;
                }
                this._FontFamily = value;
                this.AnnounceChanged();
            }
        }
        
        public string FontSize {
            get {
                return this._FontSize;
            }
            set {
                if ((value == this._FontSize)) {
                    return;
                }
                this._FontSize = value;
                this.AnnounceChanged();
            }
        }
        
        public Nullable<bool> ShowSubmenu {
            get {
                return this._ShowSubmenu;
            }
            set {
                if (((value.GetValueOrDefault() == this._ShowSubmenu.GetValueOrDefault()) 
                            && (value.HasValue == this._ShowSubmenu.HasValue))) {
                    return;
                }
                this._ShowSubmenu = value;
                this.AnnounceChanged();
            }
        }
        
        public Nullable<bool> HasVisitedTeamRoom {
            get {
                return this._HasVisitedTeamRoom;
            }
            set {
                if (((value.GetValueOrDefault() == this._HasVisitedTeamRoom.GetValueOrDefault()) 
                            && (value.HasValue == this._HasVisitedTeamRoom.HasValue))) {
                    return;
                }
                this._HasVisitedTeamRoom = value;
                this.AnnounceChanged();
            }
        }
        
        public Nullable<bool> HasVisitedPlanningRoom {
            get {
                return this._HasVisitedPlanningRoom;
            }
            set {
                if (((value.GetValueOrDefault() == this._HasVisitedPlanningRoom.GetValueOrDefault()) 
                            && (value.HasValue == this._HasVisitedPlanningRoom.HasValue))) {
                    return;
                }
                this._HasVisitedPlanningRoom = value;
                this.AnnounceChanged();
            }
        }
        
        public string RecentStream {
            get {
                return this._RecentStream;
            }
            set {
                if ((value == this._RecentStream)) {
                    return;
                }
                this._RecentStream = value;
                this.AnnounceChanged();
            }
        }
        
        /// <summary>
        /// A plain bool rather than Nullable&lt;bool&gt;, so it has no "unset" state and starts as
        /// false.
        /// </summary>
        public bool UseClassicEpicTree {
            get {
                return this._UseClassicEpicTree;
            }
            set {
                if ((value == this._UseClassicEpicTree)) {
                    return;
                }
                this._UseClassicEpicTree = value;
                this.AnnounceChanged();
            }
        }
        
        /// <summary>
        /// Returns the owned index instance. Entries are filed under PageClicks.PageID, and a
        /// PageID change raises PageIDChange so the entry can be filed again under the new key.
        /// </summary>
        public Index<PageClicks, string> PageClicks {
            get {
                return this._PageClicks;
            }
        }
        
        public string SelectedEpicCategory {
            get {
                return this._SelectedEpicCategory;
            }
            set {
                if ((value == this._SelectedEpicCategory)) {
                    return;
                }
                this._SelectedEpicCategory = value;
                this.AnnounceChanged();
            }
        }
        
        public string SelectedEpicOwnerFilter {
            get {
                return this._SelectedEpicOwnerFilter;
            }
            set {
                if ((value == this._SelectedEpicOwnerFilter)) {
                    return;
                }
                this._SelectedEpicOwnerFilter = value;
                this.AnnounceChanged();
            }
        }
        
        /// <summary>
        /// A plain bool, false until set.
        /// </summary>
        public bool ShowPlanned {
            get {
                return this._ShowPlanned;
            }
            set {
                if ((value == this._ShowPlanned)) {
                    return;
                }
                this._ShowPlanned = value;
                this.AnnounceChanged();
            }
        }
        
        /// <summary>
        /// Connect and Disconnect are empty, so adding a PageVisit to this vector or removing it
        /// from the vector changes nothing on the PageVisit itself. No back-reference to the owner
        /// is kept on the item.
        /// </summary>
        private sealed class ReportPageVisitsVector : EntityVector<UserSettingsCustomization, PageVisit> {
            
            public ReportPageVisitsVector(UserSettingsCustomization thisEntity, IEntityRepository repository) : 
                    base(thisEntity, repository) {
            }
            
            protected override void Connect(PageVisit value) {
            }
            
            protected override void Disconnect(PageVisit value) {
            }
        }
        
        /// <summary>
        /// As with ReportPageVisitsVector, the empty hooks leave each NavigationFilter untouched
        /// when it enters or leaves the list.
        /// </summary>
        private sealed class RecentFiltersVector : EntityVector<UserSettingsCustomization, NavigationFilter> {
            
            public RecentFiltersVector(UserSettingsCustomization thisEntity, IEntityRepository repository) : 
                    base(thisEntity, repository) {
            }
            
            protected override void Connect(NavigationFilter value) {
            }
            
            protected override void Disconnect(NavigationFilter value) {
            }
        }
        
        /// <summary>
        /// An index over PageClicks keyed by string. It is constructed with this entity as owner.
        /// </summary>
        private sealed class PageClicksIndex : EntityIndex<UserSettingsCustomization, PageClicks, string> {
            
            public PageClicksIndex(UserSettingsCustomization thisEntity, IEntityRepository repository) : 
                    base(thisEntity, repository) {
            }
            
            /// <summary>
            /// The key is read straight from PageID, so an entry's position in the index always
            /// follows its current PageID. A null PageID yields a null key.
            /// </summary>
            protected override string GetKey(PageClicks value) {
                return value.PageID;
            }
        }
    }
    
    /// <summary>
    /// Stores a navigation filter as opaque token strings plus two flags and a creation time.
    /// Instances are collected in UserSettingsCustomizationImpl.RecentFilters.
    /// </summary>
    [ImplementsEntity(typeof(NavigationFilter))]
    internal sealed class NavigationFilterImpl : EntityImpl<NavigationFilter>, NavigationFilter, INavigationFilter {
        
        /// <summary>
        /// The three tokens are kept as strings. This class does not parse or resolve them.
        /// </summary>
        private string _ProjectOidToken;
        
        private string _ScheduleOidToken;
        
        private string _ProgramOidToken;
        
        private bool _SingleLevelProject;
        
        private bool _IncludeClosedProject;
        
        /// <summary>
        /// Set by callers, since the constructor leaves it at default(DateTime). The same
        /// ticks-only equality as the other DateTime setters applies.
        /// </summary>
        private DateTime _Created;
        
        public NavigationFilterImpl(string id, IEntityRepository repository) : 
                base(id, repository) {
        }
        
        public string ProjectOidToken {
            get {
                return this._ProjectOidToken;
            }
            set {
                if ((value == this._ProjectOidToken)) {
                    return;
                }
                this._ProjectOidToken = value;
                this.AnnounceChanged();
            }
        }
        
        public string ScheduleOidToken {
            get {
                return this._ScheduleOidToken;
            }
            set {
                if ((value == this._ScheduleOidToken)) {
                    return;
                }
                this._ScheduleOidToken = value;
                this.AnnounceChanged();
            }
        }
        
        public string ProgramOidToken {
            get {
                return this._ProgramOidToken;
            }
            set {
                if ((value == this._ProgramOidToken)) {
                    return;
                }
                this._ProgramOidToken = value;
                this.AnnounceChanged();
            }
        }
        
        public bool SingleLevelProject {
            get {
                return this._SingleLevelProject;
            }
            set {
                if ((value == this._SingleLevelProject)) {
                    return;
                }
                this._SingleLevelProject = value;
                this.AnnounceChanged();
            }
        }
        
        public bool IncludeClosedProject {
            get {
                return this._IncludeClosedProject;
            }
            set {
                if ((value == this._IncludeClosedProject)) {
                    return;
                }
                this._IncludeClosedProject = value;
                this.AnnounceChanged();
            }
        }
        
        public DateTime Created {
            get {
                return this._Created;
            }
            set {
                if ((value == this._Created)) {
                    return;
                }
                this._Created = value;
                this.AnnounceChanged();
            }
        }
    }
    
    /// <summary>
    /// Holds one string value with the standard change-announcing setter.
    /// </summary>
    [ImplementsEntity(typeof(PendingFilter))]
    internal sealed class PendingFilterImpl : EntityImpl<PendingFilter>, PendingFilter, IPendingFilter {
        
        private string _Value;
        
        public PendingFilterImpl(string id, IEntityRepository repository) : 
                base(id, repository) {
        }
        
        public string Value {
            get {
                return this._Value;
            }
            set {
                if ((value == this._Value)) {
                    return;
                }
                this._Value = value;
                this.AnnounceChanged();
            }
        }
    }
    
    #region Actions in menus
    /// <summary>
    /// A menu of ActionItem entities with a default action, a button type and a list of string
    /// values in Uses.
    /// </summary>
    [ImplementsEntity(typeof(ActionMenu))]
    internal sealed class ActionMenuImpl : EntityImpl<ActionMenu>, ActionMenu, IActionMenu {

        /// <summary>
        /// A value vector of strings. It is assigned only in the constructor and exposed through
        /// Uses without a setter.
        /// </summary>
        private ValueVector<string> _Uses;

        private readonly ActionsVector _Actions;

        /// <summary>
        /// Stored as an independent reference. The setter does not require it to be one of the
        /// entries in Actions.
        /// </summary>
        private ActionItem _DefaultAction;

        private string _ButtonType;

        public ActionMenuImpl(string id, IEntityRepository repository)
            : base(id, repository) {
            this._Uses = new ValueVector<string>(repository);
            this._Actions = new ActionsVector(this, repository);
        }

        public Vector<string> Uses {
            get {
                return this._Uses;
            }
        }

        public Vector<ActionItem> Actions {
            get {
                return this._Actions;
            }
        }

        public ActionItem DefaultAction {
            get {
                return this._DefaultAction;
            }
            set {
                if ((value == this._DefaultAction)) {
                    return;
                }
                this._DefaultAction = value;
                this.AnnounceChanged();
            }
        }

        public string ButtonType {
            get {
                return this._ButtonType;
            }
            set {
                if ((value == this._ButtonType)) {
                    return;
                }
                this._ButtonType = value;
                this.AnnounceChanged();
            }
        }

        /// <summary>
        /// Connect and Disconnect are empty, so adding an ActionItem to a menu records nothing on
        /// the item. The same item can sit in several menus' Actions.
        /// </summary>
        private sealed class ActionsVector : EntityVector<ActionMenu, ActionItem> {

            public ActionsVector(ActionMenu thisEntity, IEntityRepository repository)
                : base(thisEntity, repository) {
            }

            protected override void Connect(ActionItem value) {
            }

            protected override void Disconnect(ActionItem value) {
            }
        }
    }

    /// <summary>
    /// An action entry with a title, separate ActiveIf and VisibleIf predicates, and a list of
    /// precedent ActionItems.
    /// </summary>
    [ImplementsEntity(typeof(ActionItem))]
    internal sealed class ActionItemImpl : EntityImpl<ActionItem>, ActionItem, IActionItem {

        private string _Title;

        private Predicate _ActiveIf;

        /// <summary>
        /// Holds other ActionItem entities, and nothing here stops an item from listing itself.
        /// </summary>
        private readonly PrecedentsVector _Precedents;

        private Predicate _VisibleIf;

        public ActionItemImpl(string id, IEntityRepository repository)
            : base(id, repository) {
            this._Precedents = new PrecedentsVector(this, repository);
        }

        public string Title {
            get {
                return this._Title;
            }
            set {
                if ((value == this._Title)) {
                    return;
                }
                this._Title = value;
                this.AnnounceChanged();
            }
        }

        /// <summary>
        /// Stored separately from VisibleIf. Each predicate is replaced independently and neither
        /// is evaluated in this class.
        /// </summary>
        public Predicate ActiveIf {
            get {
                return this._ActiveIf;
            }
            set {
                if ((value == this._ActiveIf)) {
                    return;
                }
                this._ActiveIf = value;
                this.AnnounceChanged();
            }
        }

        public Vector<ActionItem> Precedents {
            get {
                return this._Precedents;
            }
        }

        public Predicate VisibleIf {
            get {
                return this._VisibleIf;
            }
            set {
                if ((value == this._VisibleIf)) {
                    return;
                }
                this._VisibleIf = value;
                this.AnnounceChanged();
            }
        }

        /// <summary>
        /// An ActionItem-to-ActionItem vector with empty hooks, so listing an item as a precedent
        /// leaves that item unchanged.
        /// </summary>
        private sealed class PrecedentsVector : EntityVector<ActionItem, ActionItem> {

            public PrecedentsVector(ActionItem thisEntity, IEntityRepository repository)
                : base(thisEntity, repository) {
            }

            protected override void Connect(ActionItem value) {
            }

            protected override void Disconnect(ActionItem value) {
            }
        }
    }
    #endregion
    
    #region Report Actions in Menus
    /// <summary>
    /// Has the same shape as ActionMenuImpl, with Uses, Actions, DefaultAction and ButtonType. It
    /// has its own fields and its own nested ActionsVector, so no state is shared between the two
    /// menu kinds.
    /// </summary>
    [ImplementsEntity(typeof(ReportActionMenu))]
    internal sealed class ReportActionMenuImpl : EntityImpl<ReportActionMenu>, ReportActionMenu, IReportActionMenu {

        private ValueVector<string> _Uses;

        private readonly ActionsVector _Actions;

        /// <summary>
        /// Like ActionMenuImpl.DefaultAction, this is not tied to the contents of Actions.
        /// </summary>
        private ActionItem _DefaultAction;

        private string _ButtonType;

        public ReportActionMenuImpl(string id, IEntityRepository repository)
            : base(id, repository) {
            this._Uses = new ValueVector<string>(repository);
            this._Actions = new ActionsVector(this, repository);
        }

        public Vector<string> Uses {
            get {
                return this._Uses;
            }
        }

        public Vector<ActionItem> Actions {
            get {
                return this._Actions;
            }
        }

        public ActionItem DefaultAction {
            get {
                return this._DefaultAction;
            }
            set {
                if ((value == this._DefaultAction)) {
                    return;
                }
                this._DefaultAction = value;
                this.AnnounceChanged();
            }
        }

        public string ButtonType {
            get {
                return this._ButtonType;
            }
            set {
                if ((value == this._ButtonType)) {
                    return;
                }
                this._ButtonType = value;
                this.AnnounceChanged();
            }
        }

        private sealed class ActionsVector : EntityVector<ActionMenu, ActionItem> {

            public ActionsVector(ActionMenu thisEntity, IEntityRepository repository)
                : base(thisEntity, repository) {
            }

            protected override void Connect(ActionItem value) {
            }

            protected override void Disconnect(ActionItem value) {
            }
        }
    }
    #endregion
    
    #region Navigation Action Item
    /// <summary>
    /// Has the same members as ActionItemImpl, plus a Link string. Its Precedents vector holds
    /// ActionItem entities.
    /// </summary>
    [ImplementsEntity(typeof(NavigationActionItem))]
    internal sealed class NavigationActionItemImpl : EntityImpl<NavigationActionItem>, NavigationActionItem, INavigationActionItem {

        private string _Link;

        private string _Title;

        private Predicate _ActiveIf;

        private readonly PrecedentsVector _Precedents;

        private Predicate _VisibleIf;

        public NavigationActionItemImpl(string id, IEntityRepository repository)
            : base(id, repository) {
            this._Precedents = new PrecedentsVector(this, repository);
        }

        /// <summary>
        /// Kept as a plain string with the usual equality check. This class does not parse or
        /// resolve the link.
        /// </summary>
        public string Link {
            get {
                return this._Link;
            }
            set {
                if ((value == this._Link)) {
                    return;
                }
                this._Link = value;
                this.AnnounceChanged();
            }
        }

        public string Title {
            get {
                return this._Title;
            }
            set {
                if ((value == this._Title)) {
                    return;
                }
                this._Title = value;
                this.AnnounceChanged();
            }
        }

        public Predicate ActiveIf {
            get {
                return this._ActiveIf;
            }
            set {
                if ((value == this._ActiveIf)) {
                    return;
                }
                this._ActiveIf = value;
                this.AnnounceChanged();
            }
        }

        public Vector<ActionItem> Precedents {
            get {
                return this._Precedents;
            }
        }

        public Predicate VisibleIf {
            get {
                return this._VisibleIf;
            }
            set {
                if ((value == this._VisibleIf)) {
                    return;
                }
                this._VisibleIf = value;
                this.AnnounceChanged();
            }
        }

        /// <summary>
        /// A nested vector of its own, matching the one in ActionItemImpl, with empty hooks that
        /// leave precedent items untouched.
        /// </summary>
        private sealed class PrecedentsVector : EntityVector<ActionItem, ActionItem> {

            public PrecedentsVector(ActionItem thisEntity, IEntityRepository repository)
                : base(thisEntity, repository) {
            }

            protected override void Connect(ActionItem value) {
            }

            protected override void Disconnect(ActionItem value) {
            }
        }
    }
    #endregion
}
