/*
 * Stores a report menu entity that plays three roles at once. It is a columned menu that owns a
 * Columns list of menus and a single Footer menu, and a menu that owns an Items list. It is also
 * an item that can sit in another menu's Items, in another columned menu's Columns, or in its
 * Footer. Every relationship is kept on both ends. Public setters update this side, call the
 * partner's interface hook, then announce the change. The explicit interface methods are the
 * callbacks partners use, and they adjust only this side's field without announcing.
 */
using System;
using ElviRa.EntityStorage;
using ElviRa.EntityStorage.Impl;

namespace ElviRa.Web.UIMeta.Implementation {
    [ImplementsEntity(typeof(ReportMenu))]
    internal sealed class ReportMenuImpl : EntityImpl<ReportMenu>, ReportMenu, IColumnedMenu, IMenu, IMenuItem {
        /// <summary>
        /// Menus shown as columns; each one's ParentColumnedMenu is kept pointing here through
        /// ColumnsVector's Connect and Disconnect.
        /// </summary>
        private readonly ReportMenuImpl.ColumnsVector _Columns;
        /// <summary>
        /// Single footer slot; the footer menu's FooterParent names this entity while the link
        /// holds.
        /// </summary>
        private Menu _Footer;
        private Boolean _IncludeRecentPageLink;
        private readonly ReportMenuImpl.ItemsVector _Items;
        private ColumnedMenu _ParentColumnedMenu;
        private ColumnedMenu _FooterParent;
        private String _Title;
        private String _Description;
        private String _HelpTopic;
        private Page _RedirectIfInvisible;
        private String _Color;
        private String _IconName;
        private String _CssClass;
        private Menu _ParentMenu;
        private Predicate _VisibleIf;
        
        /// <summary>
        /// Both vectors receive this instance as owner: Columns as a ColumnedMenu, Items as a Menu.
        /// </summary>
        public ReportMenuImpl(String id, IEntityRepository repository): base(id, repository) {
            this._Columns = new ReportMenuImpl.ColumnsVector(this, repository);
            this._Items = new ReportMenuImpl.ItemsVector(this, repository);
        }
        
        public Vector<Menu> Columns {
            get {
                return this._Columns;
            }
        }
        
        /// <summary>
        /// Callback from a column menu's ParentColumnedMenu setter, made after that menu has
        /// already stored this entity as its parent.
        /// </summary>
        void IColumnedMenu.AddToColumns(Menu value) {
            this._Columns.Add(value);
        }
        
        /// <summary>
        /// Callback from a column menu's ParentColumnedMenu setter when that menu moves away or is
        /// cleared.
        /// </summary>
        void IColumnedMenu.RemoveFromColumns(Menu value) {
            this._Columns.Remove(value);
        }
        
        public Menu Footer {
            get {
                return this._Footer;
            }
            set {
                // Reference comparison: reassigning the current footer is a no-op with no
                // announcement.
                if ((System.Object.ReferenceEquals(value, this._Footer) == true)) {
                    return;
                }
                // Release the old footer first, which clears its FooterParent because it still
                // names this entity.
                if ((this._Footer != null)) {
                    ((IMenu)(this._Footer)).RemoveFromFooterParent(this);
                }
                // Set before AddToFooterParent. The new footer may call RemoveFromFooter on its
                // own former parent, which can only be some other columned menu, because
                // ReferenceEquals already ruled out this one.
                this._Footer = value;
                if ((this._Footer != null)) {
                    ((IMenu)(this._Footer)).AddToFooterParent(this);
                }
                // One announcement per real change, after both ends agree.
                this.AnnounceChanged();
            }
        }
        
        /// <summary>
        /// Hook called by a menu's FooterParent setter. It tells the previous footer that it no
        /// longer belongs here, then stores the new one without calling back and without
        /// announcing. Example: with footer F1 in place, a menu F2 choosing this parent clears F1's
        /// FooterParent and leaves Footer set to F2.
        /// </summary>
        void IColumnedMenu.AddToFooter(Menu value) {
            if ((System.Object.ReferenceEquals(this._Footer, value) == false)) {
                if ((this._Footer != null)) {
                    ((IMenu)(this._Footer)).RemoveFromFooterParent(this);
                }
                this._Footer = value;
            }
        }
        
        /// <summary>
        /// Clears the footer only when it is still the given menu, so a menu that already moved
        /// elsewhere cannot blank a newer footer.
        /// </summary>
        void IColumnedMenu.RemoveFromFooter(Menu value) {
            if ((System.Object.ReferenceEquals(this._Footer, value) == true)) {
                this._Footer = null;
            }
        }
        
        public Boolean IncludeRecentPageLink {
            get {
                return this._IncludeRecentPageLink;
            }
            set {
                // Boolean comparison: setting the same flag again announces nothing.
                if ((value == this._IncludeRecentPageLink)) {
                    return;
                }
                this._IncludeRecentPageLink = value;
                this.AnnounceChanged();
            }
        }
        
        public Vector<MenuItem> Items {
            get {
                return this._Items;
            }
        }
        
        /// <summary>
        /// Callback from an item's ParentMenu setter, made once the item has stored this entity as
        /// its parent.
        /// </summary>
        void IMenu.AddToItems(MenuItem value) {
            this._Items.Add(value);
        }
        
        /// <summary>
        /// Callback from an item's ParentMenu setter when that item leaves this menu.
        /// </summary>
        void IMenu.RemoveFromItems(MenuItem value) {
            this._Items.Remove(value);
        }
        
        public ColumnedMenu ParentColumnedMenu {
            get {
                return this._ParentColumnedMenu;
            }
            set {
                if ((System.Object.ReferenceEquals(value, this._ParentColumnedMenu) == true)) {
                    return;
                }
                // This entity may own columns and also be a column itself; this step removes it
                // from the old owner's Columns before it joins another.
                if ((this._ParentColumnedMenu != null)) {
                    ((IColumnedMenu)(this._ParentColumnedMenu)).RemoveFromColumns(this);
                }
                // Assigned before AddToColumns, so the new owner's callback into
                // AddToParentColumnedMenu with the same owner finds nothing to change.
                this._ParentColumnedMenu = value;
                if ((this._ParentColumnedMenu != null)) {
                    ((IColumnedMenu)(this._ParentColumnedMenu)).AddToColumns(this);
                }
                this.AnnounceChanged();
            }
        }
        
        /// <summary>
        /// Hook called from a columned menu's Columns vector; it leaves the previous owner's
        /// Columns and records the new owner, but does not add itself or announce.
        /// </summary>
        void IMenu.AddToParentColumnedMenu(ColumnedMenu value) {
            if ((System.Object.ReferenceEquals(this._ParentColumnedMenu, value) == false)) {
                if ((this._ParentColumnedMenu != null)) {
                    ((IColumnedMenu)(this._ParentColumnedMenu)).RemoveFromColumns(this);
                }
                this._ParentColumnedMenu = value;
            }
        }
        
        /// <summary>
        /// Only the current owner can clear the link; a stale removal from a former owner is
        /// ignored.
        /// </summary>
        void IMenu.RemoveFromParentColumnedMenu(ColumnedMenu value) {
            if ((System.Object.ReferenceEquals(this._ParentColumnedMenu, value) == true)) {
                this._ParentColumnedMenu = null;
            }
        }
        
        public ColumnedMenu FooterParent {
            get {
                return this._FooterParent;
            }
            set {
                if ((System.Object.ReferenceEquals(value, this._FooterParent) == true)) {
                    return;
                }
                // Release the footer slot of the old footer parent before taking the new one.
                if ((this._FooterParent != null)) {
                    ((IColumnedMenu)(this._FooterParent)).RemoveFromFooter(this);
                }
                this._FooterParent = value;
                if ((this._FooterParent != null)) {
                    ((IColumnedMenu)(this._FooterParent)).AddToFooter(this);
                }
                this.AnnounceChanged();
            }
        }
        
        /// <summary>
        /// Hook called from a columned menu's Footer logic; it clears the previous parent's Footer
        /// through RemoveFromFooter, then records the new parent silently.
        /// </summary>
        void IMenu.AddToFooterParent(ColumnedMenu value) {
            if ((System.Object.ReferenceEquals(this._FooterParent, value) == false)) {
                if ((this._FooterParent != null)) {
                    ((IColumnedMenu)(this._FooterParent)).RemoveFromFooter(this);
                }
                this._FooterParent = value;
            }
        }
        
        /// <summary>
        /// Ignored unless the given columned menu is still the footer parent.
        /// </summary>
        void IMenu.RemoveFromFooterParent(ColumnedMenu value) {
            if ((System.Object.ReferenceEquals(this._FooterParent, value) == true)) {
                this._FooterParent = null;
            }
        }
        
        public String Title {
            get {
                return this._Title;
            }
            set {
                // String == compares contents, so an equal string from another instance is treated
                // as unchanged.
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
                // Reference comparison only; the page keeps no link back to this menu.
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
                if ((System.Object.ReferenceEquals(value, this._ParentMenu) == true)) {
                    return;
                }
                // Leave the old menu's Items before switching, so this entity is not left listed
                // where it no longer belongs.
                if ((this._ParentMenu != null)) {
                    ((IMenu)(this._ParentMenu)).RemoveFromItems(this);
                }
                // Assigned before AddToItems, so the new menu's callback into AddToParentMenu with
                // the same menu does nothing.
                this._ParentMenu = value;
                if ((this._ParentMenu != null)) {
                    ((IMenu)(this._ParentMenu)).AddToItems(this);
                }
                this.AnnounceChanged();
            }
        }
        
        /// <summary>
        /// Hook called from a menu's Items vector; it removes this entity from the previous menu's
        /// Items and records the new parent without announcing.
        /// </summary>
        void IMenuItem.AddToParentMenu(Menu value) {
            if ((System.Object.ReferenceEquals(this._ParentMenu, value) == false)) {
                if ((this._ParentMenu != null)) {
                    ((IMenu)(this._ParentMenu)).RemoveFromItems(this);
                }
                this._ParentMenu = value;
            }
        }
        
        /// <summary>
        /// Clears the parent only when it still names the given menu.
        /// </summary>
        void IMenuItem.RemoveFromParentMenu(Menu value) {
            if ((System.Object.ReferenceEquals(this._ParentMenu, value) == true)) {
                this._ParentMenu = null;
            }
        }
        
        public Predicate VisibleIf {
            get {
                return this._VisibleIf;
            }
            set {
                // Compared by reference; the predicate is stored, not evaluated.
                if ((System.Object.ReferenceEquals(value, this._VisibleIf) == true)) {
                    return;
                }
                this._VisibleIf = value;
                this.AnnounceChanged();
            }
        }
        
        /// <summary>
        /// Columns list owned by one columned menu. On connect it sets each column's
        /// ParentColumnedMenu to the owner, and on disconnect it clears that link if it still names
        /// the owner.
        /// </summary>
        private sealed class ColumnsVector : EntityVector<ColumnedMenu, Menu> {
            
            public ColumnsVector(ColumnedMenu thisEntity, IEntityRepository repository): base(thisEntity, repository) {
            }
            
            /// <summary>
            /// The cast requires each column Menu to also implement IMenu, or it throws
            /// InvalidCastException.
            /// </summary>
            protected override void Connect(Menu value) {
                ((IMenu)(value)).AddToParentColumnedMenu(this._thisEntity);
            }
            
            protected override void Disconnect(Menu value) {
                ((IMenu)(value)).RemoveFromParentColumnedMenu(this._thisEntity);
            }
        }
        
        /// <summary>
        /// Items list owned by this menu, mirroring the one in the recent-reports menu: connect
        /// sets each item's ParentMenu to the owner, and disconnect clears it if it still points
        /// there.
        /// </summary>
        private sealed class ItemsVector : EntityVector<Menu, MenuItem> {
            
            public ItemsVector(Menu thisEntity, IEntityRepository repository): base(thisEntity, repository) {
            }
            
            /// <summary>
            /// The cast requires each MenuItem here to also implement IMenuItem, or it throws
            /// InvalidCastException.
            /// </summary>
            protected override void Connect(MenuItem value) {
                ((IMenuItem)(value)).AddToParentMenu(this._thisEntity);
            }
            
            protected override void Disconnect(MenuItem value) {
                ((IMenuItem)(value)).RemoveFromParentMenu(this._thisEntity);
            }
        }
    }
}
