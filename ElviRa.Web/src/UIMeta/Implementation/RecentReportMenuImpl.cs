/*
 * Stores a recent-reports menu entity that is both a menu holding items and an item inside a
 * parent menu, and that can also sit as a column or as the footer of a columned menu. Each link is
 * kept on both ends. The public setters update this side, call the partner's interface hook, then
 * announce the change. The explicit IMenu and IMenuItem methods are the callbacks partners use,
 * and they only fix this side's field without announcing. Value setters skip both the write and
 * the announcement when nothing changes.
 */
using System;
using ElviRa.EntityStorage;
using ElviRa.EntityStorage.Impl;

namespace ElviRa.Web.UIMeta.Implementation {
    [ImplementsEntity(typeof(RecentReportMenu))]
    internal sealed class RecentReportMenuImpl : EntityImpl<RecentReportMenu>, RecentReportMenu, IMenu, IMenuItem {
        /// <summary>
        /// Created once in the constructor and never replaced; its Connect and Disconnect overrides
        /// keep each item's ParentMenu pointing at this menu.
        /// </summary>
        private readonly RecentReportMenuImpl.ItemsVector _Items;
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
        /// The vector gets this instance as its owning menu, so the hooks in ItemsVector call back
        /// into items with this entity.
        /// </summary>
        public RecentReportMenuImpl(String id, IEntityRepository repository): base(id, repository) {
            this._Items = new RecentReportMenuImpl.ItemsVector(this, repository);
        }
        
        public Vector<MenuItem> Items {
            get {
                return this._Items;
            }
        }
        
        /// <summary>
        /// Callback used by an item's ParentMenu setter after that item has already stored this
        /// menu as its parent; as an explicit interface member it is reachable only through an
        /// IMenu cast, not through the public entity type.
        /// </summary>
        void IMenu.AddToItems(MenuItem value) {
            this._Items.Add(value);
        }
        
        /// <summary>
        /// Callback used by an item's ParentMenu setter when the item leaves this menu, before the
        /// item stores its new parent.
        /// </summary>
        void IMenu.RemoveFromItems(MenuItem value) {
            this._Items.Remove(value);
        }
        
        public ColumnedMenu ParentColumnedMenu {
            get {
                return this._ParentColumnedMenu;
            }
            set {
                // Reference comparison: assigning the same columned menu again does nothing, and
                // no change is announced.
                if ((System.Object.ReferenceEquals(value, this._ParentColumnedMenu) == true)) {
                    return;
                }
                // Leave the old parent's Columns first, so this menu is not left listed in the
                // columned menu it is leaving.
                if ((this._ParentColumnedMenu != null)) {
                    ((IColumnedMenu)(this._ParentColumnedMenu)).RemoveFromColumns(this);
                }
                // The field is set before AddToColumns, so a callback through
                // AddToParentColumnedMenu with this same menu finds the link already in place and
                // does nothing.
                this._ParentColumnedMenu = value;
                if ((this._ParentColumnedMenu != null)) {
                    ((IColumnedMenu)(this._ParentColumnedMenu)).AddToColumns(this);
                }
                // Announced once, after both ends of the link have been updated.
                this.AnnounceChanged();
            }
        }
        
        /// <summary>
        /// Hook called from a columned menu's Columns vector when this menu is connected to it. It
        /// drops this menu from the previous parent's columns but, unlike the setter, does not add
        /// itself to the new parent, which is already doing so, and does not announce. Example:
        /// moving from columned menu A to B removes it from A's Columns, then points the field at
        /// B.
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
        /// Clears the link only if it still names the given menu, so a late removal from a former
        /// parent cannot erase a newer link. Example: after a move from A to B, a call carrying A
        /// leaves B in place.
        /// </summary>
        void IMenu.RemoveFromParentColumnedMenu(ColumnedMenu value) {
            if ((System.Object.ReferenceEquals(this._ParentColumnedMenu, value) == true)) {
                this._ParentColumnedMenu = null;
            }
        }
        
        /// <summary>
        /// Same two-sided pattern as ParentColumnedMenu, but against the columned menu's single
        /// Footer slot instead of its Columns list.
        /// </summary>
        public ColumnedMenu FooterParent {
            get {
                return this._FooterParent;
            }
            set {
                if ((System.Object.ReferenceEquals(value, this._FooterParent) == true)) {
                    return;
                }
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
        /// Hook called from a columned menu's Footer logic; it detaches this menu from the footer
        /// of its previous footer parent, then records the new one without announcing.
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
        /// Ignored unless the given columned menu is the current footer parent.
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
                // String == compares by value, so assigning an equal string, or null over null,
                // changes nothing and announces nothing.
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
                // Page is compared by reference only, and no back-link is kept: the page is not
                // told it is a redirect target.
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
                // in the menu it is leaving.
                if ((this._ParentMenu != null)) {
                    ((IMenu)(this._ParentMenu)).RemoveFromItems(this);
                }
                // Assigned before AddToItems, so when the new menu's vector calls back into
                // AddToParentMenu with that same menu there is nothing left to change.
                this._ParentMenu = value;
                if ((this._ParentMenu != null)) {
                    ((IMenu)(this._ParentMenu)).AddToItems(this);
                }
                this.AnnounceChanged();
            }
        }
        
        /// <summary>
        /// Hook called from a menu's Items vector when this entity is connected to it; it removes
        /// this entity from the old menu's Items and records the new parent, without adding itself
        /// to the new menu or announcing.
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
        /// Clears the parent only when it still names the given menu, so a removal from a menu this
        /// item already left does nothing.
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
                // Compared by reference; the predicate is only stored here and never evaluated.
                if ((System.Object.ReferenceEquals(value, this._VisibleIf) == true)) {
                    return;
                }
                this._VisibleIf = value;
                this.AnnounceChanged();
            }
        }
        
        /// <summary>
        /// Items list owned by one menu. Its overrides set the owning menu into each item's
        /// ParentMenu on connect and clear it on disconnect, forming the menu-to-item half of the
        /// link whose other half is the ParentMenu setter.
        /// </summary>
        private sealed class ItemsVector : EntityVector<Menu, MenuItem> {
            
            public ItemsVector(Menu thisEntity, IEntityRepository repository): base(thisEntity, repository) {
            }
            
            /// <summary>
            /// The cast requires every MenuItem stored here to also implement IMenuItem, or it
            /// throws InvalidCastException.
            /// </summary>
            protected override void Connect(MenuItem value) {
                ((IMenuItem)(value)).AddToParentMenu(this._thisEntity);
            }
            
            /// <summary>
            /// Passes the owning menu, so the item clears its parent only while it still points
            /// here.
            /// </summary>
            protected override void Disconnect(MenuItem value) {
                ((IMenuItem)(value)).RemoveFromParentMenu(this._thisEntity);
            }
        }
    }
}
