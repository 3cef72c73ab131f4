/*
 * A page entity whose contents are a live vector of arbitrary entities, plus display settings and
 * a link to a parent menu. Every setter returns early when the new value equals the stored one and
 * otherwise stores it and calls AnnounceChanged, so a no-op assignment raises nothing. ParentMenu
 * is the only two-sided link. The public setter updates the old and new menus' Items, and those
 * menus call back through the IMenuItem methods, whose reference guards stop the round trip.
 * Contents, Layout, Reports, RedirectIfInvisible and VisibleIf are plain references that the
 * target never learns about.
 */
using System;
using ElviRa.EntityStorage;
using ElviRa.EntityStorage.Impl;

namespace ElviRa.Web.UIMeta.Implementation {
    /// <summary>
    /// Page whose contents are a vector of arbitrary entities rather than a string.
    /// </summary>
    [ImplementsEntity(typeof(EntityPage))]
    internal sealed class EntityPageImpl : EntityImpl<EntityPage>, EntityPage, IMenuItem {
        /// <summary>
        /// Contents vector is readonly and created in the constructor; callers change the list in
        /// place.
        /// </summary>
        private readonly EntityPageImpl.ContentsVector _Contents;
        /// <summary>
        /// Backing fields for the settings. The setters compare strings, booleans and DisplayMode
        /// by value and entity references by identity.
        /// </summary>
        private PageLayout _Layout;
        private String _Concept;
        private Boolean _IsPopup;
        private Boolean _HasPrintOption;
        private ElviRa.Web.Util.DisplayMode _DisplayMode;
        private Menu _Reports;
        private String _Title;
        private String _Description;
        private String _HelpTopic;
        private Page _RedirectIfInvisible;
        private String _Color;
        private String _IconName;
        private String _CssClass;
        /// <summary>
        /// Must agree with membership in that menu's Items. Besides the public setter, the two
        /// IMenuItem methods below write it, and they do not call AnnounceChanged.
        /// </summary>
        private Menu _ParentMenu;
        private Predicate _VisibleIf;
        
        public EntityPageImpl(String id, IEntityRepository repository): base(id, repository) {
            // Owner passed so the vector knows its entity, though contents keep no back link.
            this._Contents = new EntityPageImpl.ContentsVector(this, repository);
        }
        
        /// <summary>
        /// Returns the same vector object on every call and has no setter, so callers edit the
        /// contents in place.
        /// </summary>
        public Vector<ElviRa.EntityStorage.IEntity> Contents {
            get {
                return this._Contents;
            }
        }
        
        public PageLayout Layout {
            get {
                return this._Layout;
            }
            set {
                // Reference check; a same-layout assignment announces nothing.
                if ((System.Object.ReferenceEquals(value, this._Layout) == true)) {
                    return;
                }
                this._Layout = value;
                this.AnnounceChanged();
            }
        }
        
        public String Concept {
            get {
                return this._Concept;
            }
            set {
                // String == compares characters, so storing a freshly built "abc" over a stored
                // "abc" returns here without announcing.
                if ((value == this._Concept)) {
                    return;
                }
                this._Concept = value;
                this.AnnounceChanged();
            }
        }
        
        public Boolean IsPopup {
            get {
                return this._IsPopup;
            }
            set {
                // For a boolean only a flip passes this guard; setting true twice announces once.
                if ((value == this._IsPopup)) {
                    return;
                }
                this._IsPopup = value;
                this.AnnounceChanged();
            }
        }
        
        public Boolean HasPrintOption {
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
        
        public ElviRa.Web.Util.DisplayMode DisplayMode {
            get {
                return this._DisplayMode;
            }
            set {
                // Enum values compare numerically, so reassigning the current mode is a no-op.
                if ((value == this._DisplayMode)) {
                    return;
                }
                this._DisplayMode = value;
                this.AnnounceChanged();
            }
        }
        
        public Menu Reports {
            get {
                return this._Reports;
            }
            set {
                // One-sided link to a report menu; the menu does not track pages that use it.
                if ((System.Object.ReferenceEquals(value, this._Reports) == true)) {
                    return;
                }
                this._Reports = value;
                this.AnnounceChanged();
            }
        }
        
        public String Title {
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
        
        public String Description {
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
        
        public String HelpTopic {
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
        
        public Page RedirectIfInvisible {
            get {
                return this._RedirectIfInvisible;
            }
            set {
                // Identity check only: a different Page object with the same content still counts
                // as a change.
                if ((System.Object.ReferenceEquals(value, this._RedirectIfInvisible) == true)) {
                    return;
                }
                this._RedirectIfInvisible = value;
                this.AnnounceChanged();
            }
        }
        
        public String Color {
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
        
        public String IconName {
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
        
        public String CssClass {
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
        
        public Menu ParentMenu {
            get {
                return this._ParentMenu;
            }
            set {
                // Same-parent assignment is a no-op, so the parent's items order is left intact.
                if ((System.Object.ReferenceEquals(value, this._ParentMenu) == true)) {
                    return;
                }
                // Unlinking before storing keeps the old parent's Items from holding this page.
                if ((this._ParentMenu != null)) {
                    ((IMenu)(this._ParentMenu)).RemoveFromItems(this);
                }
                // Example of moving from menu A to menu B, with the menus in this document. A's
                // Items removal has already run RemoveFromParentMenu(A) and nulled the field, and
                // the field now takes B. B's AddToItems then runs its vector's Connect, which
                // calls AddToParentMenu(B) back here; the field already holds B, so that call does
                // nothing.
                this._ParentMenu = value;
                if ((this._ParentMenu != null)) {
                    ((IMenu)(this._ParentMenu)).AddToItems(this);
                }
                // One notice for the whole move, sent after both menus and this field agree.
                this.AnnounceChanged();
            }
        }
        
        /// <summary>
        /// Parent-side callback; the reference guard ends the Connect recursion.
        /// </summary>
        void IMenuItem.AddToParentMenu(Menu value) {
            // Reached when a menu adds this page to its Items directly. If the page sits in menu A
            // and B adds it, A first removes it, which calls RemoveFromParentMenu(A) and clears
            // the field, and then B is stored. Nothing is announced on this path.
            if ((System.Object.ReferenceEquals(this._ParentMenu, value) == false)) {
                if ((this._ParentMenu != null)) {
                    ((IMenu)(this._ParentMenu)).RemoveFromItems(this);
                }
                this._ParentMenu = value;
            }
        }
        
        /// <summary>
        /// Stale removals from a former parent are ignored.
        /// </summary>
        void IMenuItem.RemoveFromParentMenu(Menu value) {
            if ((System.Object.ReferenceEquals(this._ParentMenu, value) == true)) {
                // Clears silently; the change notice comes only from the public setter.
                this._ParentMenu = null;
            }
        }
        
        public Predicate VisibleIf {
            get {
                return this._VisibleIf;
            }
            set {
                // The condition object is compared by identity and not evaluated here.
                if ((System.Object.ReferenceEquals(value, this._VisibleIf) == true)) {
                    return;
                }
                this._VisibleIf = value;
                this.AnnounceChanged();
            }
        }
        
        /// <summary>
        /// Contents hold any entity, which has no parent field to maintain, so Connect and
        /// Disconnect do nothing and added entities are not told they belong here.
        /// </summary>
        private sealed class ContentsVector : EntityVector<EntityPage, ElviRa.EntityStorage.IEntity> {
            
            public ContentsVector(EntityPage thisEntity, IEntityRepository repository): base(thisEntity, repository) {
            }
            
            /// <summary>
            /// Left empty, so an added entity keeps its own fields unchanged and learns nothing of
            /// this page.
            /// </summary>
            protected override void Connect(ElviRa.EntityStorage.IEntity value) {
            }
            
            /// <summary>
            /// Also empty: removing an entity from the contents changes nothing on that entity.
            /// </summary>
            protected override void Disconnect(ElviRa.EntityStorage.IEntity value) {
            }
        }
    }
}
