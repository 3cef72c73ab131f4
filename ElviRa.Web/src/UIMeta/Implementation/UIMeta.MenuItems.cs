/*
 * Holds seven internal sealed entity classes, each deriving from EntityImpl<T>, implementing one
 * UIMeta entity type and IMenuItem, and built from an id and a repository. Every property setter
 * follows the same path: compare the new value with the stored one, return early when nothing
 * changed, otherwise store it and call AnnounceChanged so the base class can react to the edit.
 * ParentMenu is the one property that touches other objects: its setter keeps the menu's item list
 * in step through IMenu.RemoveFromItems and IMenu.AddToItems. Two explicit IMenuItem methods
 * change only the item's own parent field and skip AnnounceChanged. ReportEntityPageImpl is the
 * only class holding a collection, a Contents vector created in its constructor.
 */
using System;
using ElviRa.EntityStorage;
using ElviRa.EntityStorage.Impl;
using System.ComponentModel;
using System.Drawing.Design;
using System.Resources;


namespace ElviRa.Web.UIMeta.Implementation {
using Entity = ElviRa.EntityStorage.IEntity ;
using Repository = ElviRa.EntityStorage.IEntityRepository ;



/// <summary>
/// The attribute names SidebarDrawerEntity, the same type this class implements through
/// EntityImpl&lt;SidebarDrawerEntity&gt;; each class below pairs its attribute and base type in the
/// same way.
/// </summary>
[ImplementsEntity(typeof(SidebarDrawerEntity))]
internal sealed class SidebarDrawerEntityImpl: EntityImpl<SidebarDrawerEntity>,SidebarDrawerEntity,IMenuItem{

    
    /// <summary>
    /// Backing field for Entity, typed as the general IEntity; starts null until the setter assigns
    /// it.
    /// </summary>
    private Entity _Entity;
    /// <summary>
    /// Passes id and repository straight to EntityImpl; no field is set here, so every property
    /// starts at its default (null for references, false for bool, the zero value for enums).
    /// </summary>
    public SidebarDrawerEntityImpl(string id,Repository repository):base( id, repository) {}
    public Entity Entity {
    get {
        return this._Entity;
    }
    set {
        // Both sides are cast to object so the test is reference identity, not any Equals the
        // entity type may define; assigning the same instance again, or null when already null,
        // returns without announcing a change.
        if ((object)value == (object)this._Entity)
            return;
        this._Entity = value;
        // Reached only after a real change, so listeners see one notification per actual edit and
        // none for repeated assignments.
        this.AnnounceChanged();
    }
}
    private string _Title;
    public string Title {
    get {
        return this._Title;
    }
    set {
        // Strings compare by value here, so setting Title to "Home" twice raises AnnounceChanged
        // once; a different instance holding the same text also counts as unchanged, and null
        // equals only null.
        if (value == this._Title)
            return;
        this._Title = value;
        this.AnnounceChanged();
    }
}
    private string _Description;
    public string Description {
    get {
        return this._Description;
    }
    set {
        if (value == this._Description)
            return;
        this._Description = value;
        this.AnnounceChanged();
    }
}
    private string _HelpTopic;
    public string HelpTopic {
    get {
        return this._HelpTopic;
    }
    set {
        if (value == this._HelpTopic)
            return;
        this._HelpTopic = value;
        this.AnnounceChanged();
    }
}
    private global::ElviRa.Web.UIMeta.Page _RedirectIfInvisible;
    public ElviRa.Web.UIMeta.Page RedirectIfInvisible {
    get {
        return this._RedirectIfInvisible;
    }
    set {
        // Reference comparison again: a different Page object is treated as a change even if it
        // describes the same page.
        if ((object)value == (object)this._RedirectIfInvisible)
            return;
        this._RedirectIfInvisible = value;
        this.AnnounceChanged();
    }
}
    private string _Color;
    public string Color {
    get {
        return this._Color;
    }
    set {
        if (value == this._Color)
            return;
        this._Color = value;
        this.AnnounceChanged();
    }
}
    private string _IconName;
    public string IconName {
    get {
        return this._IconName;
    }
    set {
        if (value == this._IconName)
            return;
        this._IconName = value;
        this.AnnounceChanged();
    }
}
    private string _CssClass;
    public string CssClass {
    get {
        return this._CssClass;
    }
    set {
        if (value == this._CssClass)
            return;
        this._CssClass = value;
        this.AnnounceChanged();
    }
}
    /// <summary>
    /// Shared with the menu's item list: when this field names a menu, the ParentMenu setter has
    /// also added this item to that menu through IMenu.AddToItems.
    /// </summary>
    private global::ElviRa.Web.UIMeta.Menu _ParentMenu;
    public ElviRa.Web.UIMeta.Menu ParentMenu {
    get {
        return this._ParentMenu;
    }
    set {
        // Early return stops a reassignment of the same menu from removing and re-adding the item,
        // which would otherwise touch the list twice and raise a needless notification.
        if ((object)value == (object)this._ParentMenu)
            return;
        // The old menu is detached before the field moves on; the field still points to it here,
        // so RemoveFromItems reaches the right list. Example: moving from menu A to menu B calls
        // A.RemoveFromItems(this), stores B, then calls B.AddToItems(this).
        if ((object)_ParentMenu!=(object)null)
            ((global::ElviRa.Web.UIMeta.Implementation.IMenu)_ParentMenu).RemoveFromItems(this);
        this._ParentMenu = value;
        // Adding happens only after the field already holds the new menu, so anything AddToItems
        // reads back from this item already sees the new parent; setting null skips this step and
        // leaves the item in no list.
        if ((object)_ParentMenu!=(object)null){
            ((global::ElviRa.Web.UIMeta.Implementation.IMenu)_ParentMenu).AddToItems(this);
        }
        // One notification for the whole move, raised after both lists and the field are updated.
        this.AnnounceChanged();
    }
}
    /// <summary>
    /// Explicit IMenuItem member, reachable only through that interface; it updates the parent
    /// field without going through the ParentMenu setter.
    /// </summary>
    void global::ElviRa.Web.UIMeta.Implementation.IMenuItem.AddToParentMenu(ElviRa.Web.UIMeta.Menu value) {
    // Same-menu calls do nothing, so repeated calls with the current parent leave the old list
    // untouched.
    if ((object)this._ParentMenu != (object)value) {
        // Removes this item from the previous menu's list so it is not listed under two menus
        // after the switch; the cast to MenuItem selects that RemoveFromItems overload.
        if (this._ParentMenu != (Menu)null)
            ((global::ElviRa.Web.UIMeta.Implementation.IMenu)this._ParentMenu).RemoveFromItems((global::ElviRa.Web.UIMeta.MenuItem)this);
        // Only the field changes here: unlike the public setter, this method calls neither
        // AddToItems on value nor AnnounceChanged.
        this._ParentMenu = value;
    }
}
    /// <summary>
    /// Explicit IMenuItem member that clears the parent only when the caller names the menu
    /// currently stored.
    /// </summary>
    void global::ElviRa.Web.UIMeta.Implementation.IMenuItem.RemoveFromParentMenu(ElviRa.Web.UIMeta.Menu value) {
    // A call naming any other menu leaves the field as is; no list is touched and no change is
    // announced.
    if ((object)this._ParentMenu == (object)value)
        this._ParentMenu = (Menu)null;
}
    private global::ElviRa.Web.UIMeta.Predicate _VisibleIf;
    public ElviRa.Web.UIMeta.Predicate VisibleIf {
    get {
        return this._VisibleIf;
    }
    set {
        // Reference comparison on the Predicate, matching the other object-typed properties.
        if ((object)value == (object)this._VisibleIf)
            return;
        this._VisibleIf = value;
        this.AnnounceChanged();
    }
}
}
}// namespace ElviRa.Web.UIMeta.Implementation


namespace ElviRa.Web.UIMeta.Implementation {


using Entity = ElviRa.EntityStorage.IEntity ;
using Repository = ElviRa.EntityStorage.IEntityRepository ;


/// <summary>
/// Same shape as SidebarDrawerEntityImpl, except that Entity is typed as IceNineEntity rather than
/// IEntity.
/// </summary>
[ImplementsEntity(typeof(SidebarDrawerMvcAction))]
internal sealed class SidebarDrawerMvcActionImpl: EntityImpl<SidebarDrawerMvcAction>,SidebarDrawerMvcAction,IMenuItem{

    
    /// <summary>
    /// Backing field for the IceNineEntity-typed Entity property; null until assigned.
    /// </summary>
    private IceNineEntity _Entity;
    /// <summary>
    /// Forwards to EntityImpl only; all other state starts at defaults.
    /// </summary>
    public SidebarDrawerMvcActionImpl(string id,Repository repository):base( id, repository) {}
    public IceNineEntity Entity {
    get {
        return this._Entity;
    }
    set {
        // Identity check on the cast objects; a distinct but equal IceNineEntity still counts as a
        // change.
        if ((object)value == (object)this._Entity)
            return;
        this._Entity = value;
        this.AnnounceChanged();
    }
}
    private string _Title;
    public string Title {
    get {
        return this._Title;
    }
    set {
        // Value comparison on strings, so an unchanged title raises no notification.
        if (value == this._Title)
            return;
        this._Title = value;
        this.AnnounceChanged();
    }
}
    private string _Description;
    public string Description {
    get {
        return this._Description;
    }
    set {
        if (value == this._Description)
            return;
        this._Description = value;
        this.AnnounceChanged();
    }
}
    private string _HelpTopic;
    public string HelpTopic {
    get {
        return this._HelpTopic;
    }
    set {
        if (value == this._HelpTopic)
            return;
        this._HelpTopic = value;
        this.AnnounceChanged();
    }
}
    private global::ElviRa.Web.UIMeta.Page _RedirectIfInvisible;
    public ElviRa.Web.UIMeta.Page RedirectIfInvisible {
    get {
        return this._RedirectIfInvisible;
    }
    set {
        if ((object)value == (object)this._RedirectIfInvisible)
            return;
        this._RedirectIfInvisible = value;
        this.AnnounceChanged();
    }
}
    private string _Color;
    public string Color {
    get {
        return this._Color;
    }
    set {
        if (value == this._Color)
            return;
        this._Color = value;
        this.AnnounceChanged();
    }
}
    private string _IconName;
    public string IconName {
    get {
        return this._IconName;
    }
    set {
        if (value == this._IconName)
            return;
        this._IconName = value;
        this.AnnounceChanged();
    }
}
    private string _CssClass;
    public string CssClass {
    get {
        return this._CssClass;
    }
    set {
        if (value == this._CssClass)
            return;
        this._CssClass = value;
        this.AnnounceChanged();
    }
}
    private global::ElviRa.Web.UIMeta.Menu _ParentMenu;
    public ElviRa.Web.UIMeta.Menu ParentMenu {
    get {
        return this._ParentMenu;
    }
    set {
        // Repeating the current parent returns at once, so the menu list is neither cleared nor
        // refilled.
        if ((object)value == (object)this._ParentMenu)
            return;
        // Detach from the old menu first, while the field still holds it; on a null old parent the
        // call is skipped.
        if ((object)_ParentMenu!=(object)null)
            ((global::ElviRa.Web.UIMeta.Implementation.IMenu)_ParentMenu).RemoveFromItems(this);
        this._ParentMenu = value;
        // Attach to the new menu only when it is not null; setting null leaves the item outside
        // every menu.
        if ((object)_ParentMenu!=(object)null){
            ((global::ElviRa.Web.UIMeta.Implementation.IMenu)_ParentMenu).AddToItems(this);
        }
        // Single notification after the field and both menu lists agree.
        this.AnnounceChanged();
    }
}
    /// <summary>
    /// Field-only path for the parent: removes the item from its previous menu but neither adds it
    /// to value nor announces a change.
    /// </summary>
    void global::ElviRa.Web.UIMeta.Implementation.IMenuItem.AddToParentMenu(ElviRa.Web.UIMeta.Menu value) {
    if ((object)this._ParentMenu != (object)value) {
        if (this._ParentMenu != (Menu)null)
            ((global::ElviRa.Web.UIMeta.Implementation.IMenu)this._ParentMenu).RemoveFromItems((global::ElviRa.Web.UIMeta.MenuItem)this);
        this._ParentMenu = value;
    }
}
    /// <summary>
    /// Clears the parent only on an exact identity match with value; otherwise a no-op.
    /// </summary>
    void global::ElviRa.Web.UIMeta.Implementation.IMenuItem.RemoveFromParentMenu(ElviRa.Web.UIMeta.Menu value) {
    if ((object)this._ParentMenu == (object)value)
        this._ParentMenu = (Menu)null;
}
    private global::ElviRa.Web.UIMeta.Predicate _VisibleIf;
    public ElviRa.Web.UIMeta.Predicate VisibleIf {
    get {
        return this._VisibleIf;
    }
    set {
        if ((object)value == (object)this._VisibleIf)
            return;
        this._VisibleIf = value;
        this.AnnounceChanged();
    }
}
}
}// namespace ElviRa.Web.UIMeta.Implementation
            

namespace ElviRa.Web.UIMeta.Implementation {


using Repository = ElviRa.EntityStorage.IEntityRepository ;


/// <summary>
/// Same member set and parent handling as the other sidebar drawer classes, with Entity typed as
/// the fully qualified UIMeta.IceNineEntity.
/// </summary>
[ImplementsEntity(typeof(SidebarDrawerConceptMvcAction))]
internal sealed class SidebarDrawerConceptMvcActionImpl: EntityImpl<SidebarDrawerConceptMvcAction>,SidebarDrawerConceptMvcAction,IMenuItem{

    
    /// <summary>
    /// Backing field for Entity; compared by reference in its setter.
    /// </summary>
    private global::ElviRa.Web.UIMeta.IceNineEntity _Entity;
    /// <summary>
    /// Constructor only forwards id and repository to EntityImpl.
    /// </summary>
    public SidebarDrawerConceptMvcActionImpl(string id,Repository repository):base( id, repository) {}
    public ElviRa.Web.UIMeta.IceNineEntity Entity {
    get {
        return this._Entity;
    }
    set {
        if ((object)value == (object)this._Entity)
            return;
        this._Entity = value;
        this.AnnounceChanged();
    }
}
    private string _Title;
    public string Title {
    get {
        return this._Title;
    }
    set {
        if (value == this._Title)
            return;
        this._Title = value;
        this.AnnounceChanged();
    }
}
    private string _Description;
    public string Description {
    get {
        return this._Description;
    }
    set {
        if (value == this._Description)
            return;
        this._Description = value;
        this.AnnounceChanged();
    }
}
    private string _HelpTopic;
    public string HelpTopic {
    get {
        return this._HelpTopic;
    }
    set {
        if (value == this._HelpTopic)
            return;
        this._HelpTopic = value;
        this.AnnounceChanged();
    }
}
    private global::ElviRa.Web.UIMeta.Page _RedirectIfInvisible;
    public ElviRa.Web.UIMeta.Page RedirectIfInvisible {
    get {
        return this._RedirectIfInvisible;
    }
    set {
        if ((object)value == (object)this._RedirectIfInvisible)
            return;
        this._RedirectIfInvisible = value;
        this.AnnounceChanged();
    }
}
    private string _Color;
    public string Color {
    get {
        return this._Color;
    }
    set {
        if (value == this._Color)
            return;
        this._Color = value;
        this.AnnounceChanged();
    }
}
    private string _IconName;
    public string IconName {
    get {
        return this._IconName;
    }
    set {
        if (value == this._IconName)
            return;
        this._IconName = value;
        this.AnnounceChanged();
    }
}
    private string _CssClass;
    public string CssClass {
    get {
        return this._CssClass;
    }
    set {
        if (value == this._CssClass)
            return;
        this._CssClass = value;
        this.AnnounceChanged();
    }
}
    private global::ElviRa.Web.UIMeta.Menu _ParentMenu;
    public ElviRa.Web.UIMeta.Menu ParentMenu {
    get {
        return this._ParentMenu;
    }
    set {
        // Same identity guard as the other ParentMenu setters, avoiding a remove-then-add on the
        // same menu.
        if ((object)value == (object)this._ParentMenu)
            return;
        // Removal uses the old field value; reordering this after the assignment below would
        // detach the item from the wrong menu.
        if ((object)_ParentMenu!=(object)null)
            ((global::ElviRa.Web.UIMeta.Implementation.IMenu)_ParentMenu).RemoveFromItems(this);
        this._ParentMenu = value;
        // New parent gets the item added only after the field points at it.
        if ((object)_ParentMenu!=(object)null){
            ((global::ElviRa.Web.UIMeta.Implementation.IMenu)_ParentMenu).AddToItems(this);
        }
        this.AnnounceChanged();
    }
}
    /// <summary>
    /// Explicit interface member that moves the field and drops the item from the old menu's list,
    /// without adding it anywhere or notifying.
    /// </summary>
    void global::ElviRa.Web.UIMeta.Implementation.IMenuItem.AddToParentMenu(ElviRa.Web.UIMeta.Menu value) {
    if ((object)this._ParentMenu != (object)value) {
        if (this._ParentMenu != (Menu)null)
            ((global::ElviRa.Web.UIMeta.Implementation.IMenu)this._ParentMenu).RemoveFromItems((global::ElviRa.Web.UIMeta.MenuItem)this);
        this._ParentMenu = value;
    }
}
    /// <summary>
    /// Clears the parent only when value is the stored menu; the menu's list is not touched here.
    /// </summary>
    void global::ElviRa.Web.UIMeta.Implementation.IMenuItem.RemoveFromParentMenu(ElviRa.Web.UIMeta.Menu value) {
    if ((object)this._ParentMenu == (object)value)
        this._ParentMenu = (Menu)null;
}
    private global::ElviRa.Web.UIMeta.Predicate _VisibleIf;
    public ElviRa.Web.UIMeta.Predicate VisibleIf {
    get {
        return this._VisibleIf;
    }
    set {
        if ((object)value == (object)this._VisibleIf)
            return;
        this._VisibleIf = value;
        this.AnnounceChanged();
    }
}
}
}// namespace ElviRa.Web.UIMeta.Implementation
            

namespace ElviRa.Web.UIMeta.Implementation {


using Repository = ElviRa.EntityStorage.IEntityRepository ;


/// <summary>
/// Sidebar link variant: Entity holds a MenuItem and it adds LinkDisplayMode; the remaining members
/// match the drawer classes.
/// </summary>
[ImplementsEntity(typeof(SidebarLinkEntity))]
internal sealed class SidebarLinkEntityImpl: EntityImpl<SidebarLinkEntity>,SidebarLinkEntity,IMenuItem{

    
    /// <summary>
    /// Backing field typed as MenuItem, so a link can point at another menu item; compared by
    /// reference in the setter.
    /// </summary>
    private MenuItem _Entity;
    /// <summary>
    /// Forwards to EntityImpl; LinkDisplayMode starts at the DisplayMode zero value.
    /// </summary>
    public SidebarLinkEntityImpl(string id,Repository repository):base( id, repository) {}
    public MenuItem Entity {
    get {
        return this._Entity;
    }
    set {
        if ((object)value == (object)this._Entity)
            return;
        this._Entity = value;
        this.AnnounceChanged();
    }
}
    /// <summary>
    /// Backing field for LinkDisplayMode; as a value the enum compares by value in the setter, so
    /// the same mode assigned twice yields one notification.
    /// </summary>
    private global::ElviRa.Web.Util.DisplayMode _LinkDisplayMode;
    public ElviRa.Web.Util.DisplayMode LinkDisplayMode {
    get {
        return this._LinkDisplayMode;
    }
    set {
        // Enum equality, not reference identity, decides whether the assignment is a change.
        if (value == this._LinkDisplayMode)
            return;
        this._LinkDisplayMode = value;
        this.AnnounceChanged();
    }
}
    private string _Title;
    public string Title {
    get {
        return this._Title;
    }
    set {
        if (value == this._Title)
            return;
        this._Title = value;
        this.AnnounceChanged();
    }
}
    private string _Description;
    public string Description {
    get {
        return this._Description;
    }
    set {
        if (value == this._Description)
            return;
        this._Description = value;
        this.AnnounceChanged();
    }
}
    private string _HelpTopic;
    public string HelpTopic {
    get {
        return this._HelpTopic;
    }
    set {
        if (value == this._HelpTopic)
            return;
        this._HelpTopic = value;
        this.AnnounceChanged();
    }
}
    private global::ElviRa.Web.UIMeta.Page _RedirectIfInvisible;
    public ElviRa.Web.UIMeta.Page RedirectIfInvisible {
    get {
        return this._RedirectIfInvisible;
    }
    set {
        if ((object)value == (object)this._RedirectIfInvisible)
            return;
        this._RedirectIfInvisible = value;
        this.AnnounceChanged();
    }
}
    private string _Color;
    public string Color {
    get {
        return this._Color;
    }
    set {
        if (value == this._Color)
            return;
        this._Color = value;
        this.AnnounceChanged();
    }
}
    private string _IconName;
    public string IconName {
    get {
        return this._IconName;
    }
    set {
        if (value == this._IconName)
            return;
        this._IconName = value;
        this.AnnounceChanged();
    }
}
    private string _CssClass;
    public string CssClass {
    get {
        return this._CssClass;
    }
    set {
        if (value == this._CssClass)
            return;
        this._CssClass = value;
        this.AnnounceChanged();
    }
}
    private global::ElviRa.Web.UIMeta.Menu _ParentMenu;
    public ElviRa.Web.UIMeta.Menu ParentMenu {
    get {
        return this._ParentMenu;
    }
    set {
        // Same-menu assignment returns before any list is touched.
        if ((object)value == (object)this._ParentMenu)
            return;
        // Old menu loses the item first, using the still-current field.
        if ((object)_ParentMenu!=(object)null)
            ((global::ElviRa.Web.UIMeta.Implementation.IMenu)_ParentMenu).RemoveFromItems(this);
        this._ParentMenu = value;
        // New menu gains the item after the field is updated; null skips it.
        if ((object)_ParentMenu!=(object)null){
            ((global::ElviRa.Web.UIMeta.Implementation.IMenu)_ParentMenu).AddToItems(this);
        }
        this.AnnounceChanged();
    }
}
    /// <summary>
    /// Field-only move: removes from the previous menu's list, stores value, and does not call
    /// AddToItems or AnnounceChanged.
    /// </summary>
    void global::ElviRa.Web.UIMeta.Implementation.IMenuItem.AddToParentMenu(ElviRa.Web.UIMeta.Menu value) {
    if ((object)this._ParentMenu != (object)value) {
        if (this._ParentMenu != (Menu)null)
            ((global::ElviRa.Web.UIMeta.Implementation.IMenu)this._ParentMenu).RemoveFromItems((global::ElviRa.Web.UIMeta.MenuItem)this);
        this._ParentMenu = value;
    }
}
    /// <summary>
    /// Clears the parent only if value is identical to the stored menu.
    /// </summary>
    void global::ElviRa.Web.UIMeta.Implementation.IMenuItem.RemoveFromParentMenu(ElviRa.Web.UIMeta.Menu value) {
    if ((object)this._ParentMenu == (object)value)
        this._ParentMenu = (Menu)null;
}
    private global::ElviRa.Web.UIMeta.Predicate _VisibleIf;
    public ElviRa.Web.UIMeta.Predicate VisibleIf {
    get {
        return this._VisibleIf;
    }
    set {
        if ((object)value == (object)this._VisibleIf)
            return;
        this._VisibleIf = value;
        this.AnnounceChanged();
    }
}
}
}// namespace ElviRa.Web.UIMeta.Implementation
            

namespace ElviRa.Web.UIMeta.Implementation {


using Repository = ElviRa.EntityStorage.IEntityRepository ;


/// <summary>
/// Page variant that also acts as a menu item; besides the menu-item members it carries layout,
/// concept, popup and print flags, a display mode, a Reports menu and a string Contents.
/// </summary>
[ImplementsEntity(typeof(ReportWidgetPage))]
internal sealed class ReportWidgetPageImpl: EntityImpl<ReportWidgetPage>,ReportWidgetPage,IMenuItem{

    
    /// <summary>
    /// Backing field for ShortTitle; the constructor follows it but sets nothing beyond the base
    /// call.
    /// </summary>
    private string _ShortTitle;
    /// <summary>
    /// All page properties start at defaults: null strings and references, IsPopup and
    /// HasPrintOption false.
    /// </summary>
    public ReportWidgetPageImpl(string id,Repository repository):base( id, repository) {}
    public string ShortTitle {
    get {
        return this._ShortTitle;
    }
    set {
        if (value == this._ShortTitle)
            return;
        this._ShortTitle = value;
        this.AnnounceChanged();
    }
}
    /// <summary>
    /// Backing field for Layout; replaced by reference in the setter.
    /// </summary>
    private global::ElviRa.Web.UIMeta.PageLayout _Layout;
    public ElviRa.Web.UIMeta.PageLayout Layout {
    get {
        return this._Layout;
    }
    set {
        if ((object)value == (object)this._Layout)
            return;
        this._Layout = value;
        this.AnnounceChanged();
    }
}
    private string _Concept;
    public string Concept {
    get {
        return this._Concept;
    }
    set {
        if (value == this._Concept)
            return;
        this._Concept = value;
        this.AnnounceChanged();
    }
}
    private bool _IsPopup;
    public bool IsPopup {
    get {
        return this._IsPopup;
    }
    set {
        // bool compares by value, so only a flip between true and false raises a notification.
        if (value == this._IsPopup)
            return;
        this._IsPopup = value;
        this.AnnounceChanged();
    }
}
    private bool _HasPrintOption;
    public bool HasPrintOption {
    get {
        return this._HasPrintOption;
    }
    set {
        if (value == this._HasPrintOption)
            return;
        this._HasPrintOption = value;
        this.AnnounceChanged();
    }
}
    /// <summary>
    /// Backing field for DisplayMode, compared by value like LinkDisplayMode in the link class.
    /// </summary>
    private global::ElviRa.Web.Util.DisplayMode _DisplayMode;
    public ElviRa.Web.Util.DisplayMode DisplayMode {
    get {
        return this._DisplayMode;
    }
    set {
        if (value == this._DisplayMode)
            return;
        this._DisplayMode = value;
        this.AnnounceChanged();
    }
}
    private global::ElviRa.Web.UIMeta.Menu _Reports;
    public ElviRa.Web.UIMeta.Menu Reports {
    get {
        return this._Reports;
    }
    set {
        // Reports is a plain reference: unlike ParentMenu, assigning it does not call AddToItems
        // or RemoveFromItems on any menu.
        if ((object)value == (object)this._Reports)
            return;
        this._Reports = value;
        this.AnnounceChanged();
    }
}
    private string _Title;
    public string Title {
    get {
        return this._Title;
    }
    set {
        if (value == this._Title)
            return;
        this._Title = value;
        this.AnnounceChanged();
    }
}
    private string _Description;
    public string Description {
    get {
        return this._Description;
    }
    set {
        if (value == this._Description)
            return;
        this._Description = value;
        this.AnnounceChanged();
    }
}
    private string _HelpTopic;
    public string HelpTopic {
    get {
        return this._HelpTopic;
    }
    set {
        if (value == this._HelpTopic)
            return;
        this._HelpTopic = value;
        this.AnnounceChanged();
    }
}
    private global::ElviRa.Web.UIMeta.Page _RedirectIfInvisible;
    public ElviRa.Web.UIMeta.Page RedirectIfInvisible {
    get {
        return this._RedirectIfInvisible;
    }
    set {
        if ((object)value == (object)this._RedirectIfInvisible)
            return;
        this._RedirectIfInvisible = value;
        this.AnnounceChanged();
    }
}
    private string _Color;
    public string Color {
    get {
        return this._Color;
    }
    set {
        if (value == this._Color)
            return;
        this._Color = value;
        this.AnnounceChanged();
    }
}
    private string _IconName;
    public string IconName {
    get {
        return this._IconName;
    }
    set {
        if (value == this._IconName)
            return;
        this._IconName = value;
        this.AnnounceChanged();
    }
}
    private string _CssClass;
    public string CssClass {
    get {
        return this._CssClass;
    }
    set {
        if (value == this._CssClass)
            return;
        this._CssClass = value;
        this.AnnounceChanged();
    }
}
    private global::ElviRa.Web.UIMeta.Menu _ParentMenu;
    public ElviRa.Web.UIMeta.Menu ParentMenu {
    get {
        return this._ParentMenu;
    }
    set {
        // Same identity guard as in the sidebar classes, so re-setting the parent does not churn
        // the menu's item list.
        if ((object)value == (object)this._ParentMenu)
            return;
        // Detach from the previous menu while the field still names it.
        if ((object)_ParentMenu!=(object)null)
            ((global::ElviRa.Web.UIMeta.Implementation.IMenu)_ParentMenu).RemoveFromItems(this);
        this._ParentMenu = value;
        // Attach to the new menu after the field changes; a null value leaves the page outside
        // every menu.
        if ((object)_ParentMenu!=(object)null){
            ((global::ElviRa.Web.UIMeta.Implementation.IMenu)_ParentMenu).AddToItems(this);
        }
        this.AnnounceChanged();
    }
}
    /// <summary>
    /// Explicit interface member that moves only the field and drops the page from its old menu's
    /// list, with no AddToItems and no notification.
    /// </summary>
    void global::ElviRa.Web.UIMeta.Implementation.IMenuItem.AddToParentMenu(ElviRa.Web.UIMeta.Menu value) {
    if ((object)this._ParentMenu != (object)value) {
        if (this._ParentMenu != (Menu)null)
            ((global::ElviRa.Web.UIMeta.Implementation.IMenu)this._ParentMenu).RemoveFromItems((global::ElviRa.Web.UIMeta.MenuItem)this);
        this._ParentMenu = value;
    }
}
    /// <summary>
    /// Identity match required; any other menu leaves the parent in place.
    /// </summary>
    void global::ElviRa.Web.UIMeta.Implementation.IMenuItem.RemoveFromParentMenu(ElviRa.Web.UIMeta.Menu value) {
    if ((object)this._ParentMenu == (object)value)
        this._ParentMenu = (Menu)null;
}
    private global::ElviRa.Web.UIMeta.Predicate _VisibleIf;
    public ElviRa.Web.UIMeta.Predicate VisibleIf {
    get {
        return this._VisibleIf;
    }
    set {
        if ((object)value == (object)this._VisibleIf)
            return;
        this._VisibleIf = value;
        this.AnnounceChanged();
    }
}
    /// <summary>
    /// Here Contents is a single string with the usual change check, unlike ReportEntityPageImpl,
    /// where Contents is an entity vector.
    /// </summary>
    private string _Contents;
    public string Contents {
    get {
        return this._Contents;
    }
    set {
        if (value == this._Contents)
            return;
        this._Contents = value;
        this.AnnounceChanged();
    }
}
}
}// namespace ElviRa.Web.UIMeta.Implementation

namespace ElviRa.Web.UIMeta.Implementation {


using Repository = ElviRa.EntityStorage.IEntityRepository ;


/// <summary>
/// Page variant with the same scalar members as ReportWidgetPageImpl, but Contents is a vector of
/// entities built in its constructor further down.
/// </summary>
[ImplementsEntity(typeof(ReportEntityPage))]
internal sealed class ReportEntityPageImpl: EntityImpl<ReportEntityPage>,ReportEntityPage,IMenuItem{

    
    /// <summary>
    /// Backing field for ShortTitle; this class's constructor appears after the VisibleIf property.
    /// </summary>
    private string _ShortTitle;
    public string ShortTitle {
    get {
        return this._ShortTitle;
    }
    set {
        if (value == this._ShortTitle)
            return;
        this._ShortTitle = value;
        this.AnnounceChanged();
    }
}
    private global::ElviRa.Web.UIMeta.PageLayout _Layout;
    public ElviRa.Web.UIMeta.PageLayout Layout {
    get {
        return this._Layout;
    }
    set {
        if ((object)value == (object)this._Layout)
            return;
        this._Layout = value;
        this.AnnounceChanged();
    }
}
    private string _Concept;
    public string Concept {
    get {
        return this._Concept;
    }
    set {
        if (value == this._Concept)
            return;
        this._Concept = value;
        this.AnnounceChanged();
    }
}
    private bool _IsPopup;
    public bool IsPopup {
    get {
        return this._IsPopup;
    }
    set {
        if (value == this._IsPopup)
            return;
        this._IsPopup = value;
        this.AnnounceChanged();
    }
}
    private bool _HasPrintOption;
    public bool HasPrintOption {
    get {
        return this._HasPrintOption;
    }
    set {
        if (value == this._HasPrintOption)
            return;
        this._HasPrintOption = value;
        this.AnnounceChanged();
    }
}
    private global::ElviRa.Web.Util.DisplayMode _DisplayMode;
    public ElviRa.Web.Util.DisplayMode DisplayMode {
    get {
        return this._DisplayMode;
    }
    set {
        if (value == this._DisplayMode)
            return;
        this._DisplayMode = value;
        this.AnnounceChanged();
    }
}
    /// <summary>
    /// Backing field for Reports; set by reference only and not linked back to the menu's item
    /// list.
    /// </summary>
    private global::ElviRa.Web.UIMeta.Menu _Reports;
    public ElviRa.Web.UIMeta.Menu Reports {
    get {
        return this._Reports;
    }
    set {
        if ((object)value == (object)this._Reports)
            return;
        this._Reports = value;
        this.AnnounceChanged();
    }
}
    private string _Title;
    public string Title {
    get {
        return this._Title;
    }
    set {
        if (value == this._Title)
            return;
        this._Title = value;
        this.AnnounceChanged();
    }
}
    private string _Description;
    public string Description {
    get {
        return this._Description;
    }
    set {
        if (value == this._Description)
            return;
        this._Description = value;
        this.AnnounceChanged();
    }
}
    private string _HelpTopic;
    public string HelpTopic {
    get {
        return this._HelpTopic;
    }
    set {
        if (value == this._HelpTopic)
            return;
        this._HelpTopic = value;
        this.AnnounceChanged();
    }
}
    private global::ElviRa.Web.UIMeta.Page _RedirectIfInvisible;
    public ElviRa.Web.UIMeta.Page RedirectIfInvisible {
    get {
        return this._RedirectIfInvisible;
    }
    set {
        if ((object)value == (object)this._RedirectIfInvisible)
            return;
        this._RedirectIfInvisible = value;
        this.AnnounceChanged();
    }
}
    private string _Color;
    public string Color {
    get {
        return this._Color;
    }
    set {
        if (value == this._Color)
            return;
        this._Color = value;
        this.AnnounceChanged();
    }
}
    private string _IconName;
    public string IconName {
    get {
        return this._IconName;
    }
    set {
        if (value == this._IconName)
            return;
        this._IconName = value;
        this.AnnounceChanged();
    }
}
    private string _CssClass;
    public string CssClass {
    get {
        return this._CssClass;
    }
    set {
        if (value == this._CssClass)
            return;
        this._CssClass = value;
        this.AnnounceChanged();
    }
}
    private global::ElviRa.Web.UIMeta.Menu _ParentMenu;
    public ElviRa.Web.UIMeta.Menu ParentMenu {
    get {
        return this._ParentMenu;
    }
    set {
        // Early return keeps a same-menu assignment from removing and re-adding the page.
        if ((object)value == (object)this._ParentMenu)
            return;
        // Old menu detached first, using the field before it changes.
        if ((object)_ParentMenu!=(object)null)
            ((global::ElviRa.Web.UIMeta.Implementation.IMenu)_ParentMenu).RemoveFromItems(this);
        this._ParentMenu = value;
        // New menu linked after the field update; null skips it.
        if ((object)_ParentMenu!=(object)null){
            ((global::ElviRa.Web.UIMeta.Implementation.IMenu)_ParentMenu).AddToItems(this);
        }
        this.AnnounceChanged();
    }
}
    /// <summary>
    /// Field-only parent move that removes the page from its previous menu and stops there, with no
    /// add and no notification.
    /// </summary>
    void global::ElviRa.Web.UIMeta.Implementation.IMenuItem.AddToParentMenu(ElviRa.Web.UIMeta.Menu value) {
    if ((object)this._ParentMenu != (object)value) {
        if (this._ParentMenu != (Menu)null)
            ((global::ElviRa.Web.UIMeta.Implementation.IMenu)this._ParentMenu).RemoveFromItems((global::ElviRa.Web.UIMeta.MenuItem)this);
        this._ParentMenu = value;
    }
}
    /// <summary>
    /// Clears the parent only when value is the stored menu.
    /// </summary>
    void global::ElviRa.Web.UIMeta.Implementation.IMenuItem.RemoveFromParentMenu(ElviRa.Web.UIMeta.Menu value) {
    if ((object)this._ParentMenu == (object)value)
        this._ParentMenu = (Menu)null;
}
    private global::ElviRa.Web.UIMeta.Predicate _VisibleIf;
    public ElviRa.Web.UIMeta.Predicate VisibleIf {
    get {
        return this._VisibleIf;
    }
    set {
        if ((object)value == (object)this._VisibleIf)
            return;
        this._VisibleIf = value;
        this.AnnounceChanged();
    }
}
    /// <summary>
    /// readonly, so the vector instance is fixed for the page's lifetime; callers change its
    /// contents through the vector, not by replacing it.
    /// </summary>
    private readonly ContentsVector _Contents;
    /// <summary>
    /// EntityImpl's constructor runs first, then the vector is created, so Contents is non-null
    /// once construction finishes.
    /// </summary>
    public ReportEntityPageImpl(string id,Repository repository):base( id, repository) {
    // Passes this as the owning EntityPage together with the same repository the page was built
    // with.
    this._Contents=new ContentsVector(this, repository);
    }
    /// <summary>
    /// No setter: the getter hands out the vector itself, so edits made through it land in this
    /// page's own collection.
    /// </summary>
    public ElviRa.EntityStorage.Vector<global::ElviRa.EntityStorage.IEntity> Contents {
    get {
        return this._Contents;
    }
}
    /// <summary>
    /// Vector subclass whose owner is an EntityPage and whose elements are any IEntity.
    /// </summary>
    private sealed class ContentsVector : EntityVector<EntityPage,ElviRa.EntityStorage.IEntity>{
    /// <summary>
    /// Forwards the owner and repository to EntityVector.
    /// </summary>
    public ContentsVector(EntityPage thisEntity, Repository repository):base(thisEntity, repository){}
    /// <summary>
    /// Empty body: adding an entity to Contents updates nothing on that entity, unlike ParentMenu,
    /// which keeps both sides linked.
    /// </summary>
    protected override void Connect(ElviRa.EntityStorage.IEntity value){
    }
    /// <summary>
    /// Empty body: removing an entity from Contents likewise leaves the entity itself untouched.
    /// </summary>
    protected override void Disconnect(ElviRa.EntityStorage.IEntity value){
    }
}
}
}// namespace ElviRa.Web.UIMeta.Implementation

namespace ElviRa.Web.UIMeta.Implementation {


using Repository = ElviRa.EntityStorage.IEntityRepository ;


/// <summary>
/// Legacy page variant: the same page and menu-item members as the report pages, but with no
/// ShortTitle and no Contents.
/// </summary>
[ImplementsEntity(typeof(LegacyPage))]
internal sealed class LegacyPageImpl: EntityImpl<LegacyPage>,LegacyPage,IMenuItem{

    
    /// <summary>
    /// Backing field for Layout; the constructor follows and only forwards to EntityImpl.
    /// </summary>
    private global::ElviRa.Web.UIMeta.PageLayout _Layout;
    /// <summary>
    /// Every property starts at its default; the page has no collection to create.
    /// </summary>
    public LegacyPageImpl(string id,Repository repository):base( id, repository) {}
    public ElviRa.Web.UIMeta.PageLayout Layout {
    get {
        return this._Layout;
    }
    set {
        if ((object)value == (object)this._Layout)
            return;
        this._Layout = value;
        this.AnnounceChanged();
    }
}
    private string _Concept;
    public string Concept {
    get {
        return this._Concept;
    }
    set {
        if (value == this._Concept)
            return;
        this._Concept = value;
        this.AnnounceChanged();
    }
}
    private bool _IsPopup;
    public bool IsPopup {
    get {
        return this._IsPopup;
    }
    set {
        // bool setter: only a real flip between true and false raises AnnounceChanged.
        if (value == this._IsPopup)
            return;
        this._IsPopup = value;
        this.AnnounceChanged();
    }
}
    private bool _HasPrintOption;
    public bool HasPrintOption {
    get {
        return this._HasPrintOption;
    }
    set {
        if (value == this._HasPrintOption)
            return;
        this._HasPrintOption = value;
        this.AnnounceChanged();
    }
}
    private global::ElviRa.Web.Util.DisplayMode _DisplayMode;
    public ElviRa.Web.Util.DisplayMode DisplayMode {
    get {
        return this._DisplayMode;
    }
    set {
        if (value == this._DisplayMode)
            return;
        this._DisplayMode = value;
        this.AnnounceChanged();
    }
}
    private global::ElviRa.Web.UIMeta.Menu _Reports;
    public ElviRa.Web.UIMeta.Menu Reports {
    get {
        return this._Reports;
    }
    set {
        // Reports is stored by reference with no menu bookkeeping, unlike ParentMenu.
        if ((object)value == (object)this._Reports)
            return;
        this._Reports = value;
        this.AnnounceChanged();
    }
}
    private string _Title;
    public string Title {
    get {
        return this._Title;
    }
    set {
        if (value == this._Title)
            return;
        this._Title = value;
        this.AnnounceChanged();
    }
}
    private string _Description;
    public string Description {
    get {
        return this._Description;
    }
    set {
        if (value == this._Description)
            return;
        this._Description = value;
        this.AnnounceChanged();
    }
}
    private string _HelpTopic;
    public string HelpTopic {
    get {
        return this._HelpTopic;
    }
    set {
        if (value == this._HelpTopic)
            return;
        this._HelpTopic = value;
        this.AnnounceChanged();
    }
}
    private global::ElviRa.Web.UIMeta.Page _RedirectIfInvisible;
    public ElviRa.Web.UIMeta.Page RedirectIfInvisible {
    get {
        return this._RedirectIfInvisible;
    }
    set {
        if ((object)value == (object)this._RedirectIfInvisible)
            return;
        this._RedirectIfInvisible = value;
        this.AnnounceChanged();
    }
}
    private string _Color;
    public string Color {
    get {
        return this._Color;
    }
    set {
        if (value == this._Color)
            return;
        this._Color = value;
        this.AnnounceChanged();
    }
}
    private string _IconName;
    public string IconName {
    get {
        return this._IconName;
    }
    set {
        if (value == this._IconName)
            return;
        this._IconName = value;
        this.AnnounceChanged();
    }
}
    private string _CssClass;
    public string CssClass {
    get {
        return this._CssClass;
    }
    set {
        if (value == this._CssClass)
            return;
        this._CssClass = value;
        this.AnnounceChanged();
    }
}
    private global::ElviRa.Web.UIMeta.Menu _ParentMenu;
    public ElviRa.Web.UIMeta.Menu ParentMenu {
    get {
        return this._ParentMenu;
    }
    set {
        // Same-menu assignment returns before any list is touched or any notification is raised.
        if ((object)value == (object)this._ParentMenu)
            return;
        // Removal from the old menu must come before the field changes so RemoveFromItems reaches
        // the right list.
        if ((object)_ParentMenu!=(object)null)
            ((global::ElviRa.Web.UIMeta.Implementation.IMenu)_ParentMenu).RemoveFromItems(this);
        this._ParentMenu = value;
        // New menu gains the page only after the field points at it; null leaves the page in no
        // menu.
        if ((object)_ParentMenu!=(object)null){
            ((global::ElviRa.Web.UIMeta.Implementation.IMenu)_ParentMenu).AddToItems(this);
        }
        this.AnnounceChanged();
    }
}
    /// <summary>
    /// Explicit interface member: removes the page from its previous menu and stores value, without
    /// AddToItems or AnnounceChanged.
    /// </summary>
    void global::ElviRa.Web.UIMeta.Implementation.IMenuItem.AddToParentMenu(ElviRa.Web.UIMeta.Menu value) {
    if ((object)this._ParentMenu != (object)value) {
        if (this._ParentMenu != (Menu)null)
            ((global::ElviRa.Web.UIMeta.Implementation.IMenu)this._ParentMenu).RemoveFromItems((global::ElviRa.Web.UIMeta.MenuItem)this);
        this._ParentMenu = value;
    }
}
    /// <summary>
    /// Clears the parent only on an exact identity match, leaving menu lists unchanged.
    /// </summary>
    void global::ElviRa.Web.UIMeta.Implementation.IMenuItem.RemoveFromParentMenu(ElviRa.Web.UIMeta.Menu value) {
    if ((object)this._ParentMenu == (object)value)
        this._ParentMenu = (Menu)null;
}
    private global::ElviRa.Web.UIMeta.Predicate _VisibleIf;
    public ElviRa.Web.UIMeta.Predicate VisibleIf {
    get {
        return this._VisibleIf;
    }
    set {
        // Reference comparison on the Predicate; assigning the same instance again is a no-op.
        if ((object)value == (object)this._VisibleIf)
            return;
        this._VisibleIf = value;
        this.AnnounceChanged();
    }
}
}
}// namespace ElviRa.Web.UIMeta.Implementation
