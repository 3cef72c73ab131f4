/*
 * Holds the stored state of a columned menu entity and keeps every two-sided link it takes part in
 * consistent from both ends. It owns a vector of column menus and an optional footer menu. Because
 * it also implements IMenu and IMenuItem, it can itself be a column or footer of another columned
 * menu and an item of a plain menu. Each public link setter follows the same order: detach from
 * the old partner, store the new value, attach to the new partner, then call AnnounceChanged. The
 * explicit interface Add/Remove methods let the partner adjust this side, and none of them calls
 * AnnounceChanged.
 */
using System;
using System.Collections.Generic;
using ElviRa.EntityStorage;
using ElviRa.EntityStorage.Impl;

namespace ElviRa.Web.UIMeta.Implementation {
    /// <summary>
    /// The attribute ties this class to the ColumnedMenu entity interface; the extra IMenu and
    /// IMenuItem interfaces give it the same parent links as any other menu.
    /// </summary>
    [ImplementsEntity(typeof(ColumnedMenu))]
    internal sealed class ColumnedMenuImpl: EntityImpl<ColumnedMenu>, ColumnedMenu, IColumnedMenu, IMenu, IMenuItem, IIVisibleEntity {
        /// <summary>
        /// Built once in the constructor and returned as-is by Columns, so callers edit this live
        /// vector, not a copy.
        /// </summary>
        private readonly ColumnsVector _Columns;
        /// <summary>
        /// The footer setters keep this field and the footer menu's own FooterParent pointing at
        /// each other.
        /// </summary>
        private Menu _Footer;
        private bool _IncludeRecentPageLink;
        private readonly ItemsVector _Items;
        private ColumnedMenu _ParentColumnedMenu;
        private ColumnedMenu _FooterParent;
        private string _Title;
        private string _Description;
        private string _HelpTopic;
        private Page _RedirectIfInvisible;
        private string _Color;
        private string _IconName;
        private string _CssClass;
        private Menu _ParentMenu;
        private Predicate _VisibleIf;

        /// <summary>
        /// Passes this to each vector so their Connect and Disconnect overrides know which entity
        /// to write into the other side's back-reference.
        /// </summary>
        public ColumnedMenuImpl(string id, IEntityRepository repository): base(id, repository) {
            _Columns = new ColumnsVector(this, repository);
            _Items = new ItemsVector(this, repository);
        }


        public Vector<Menu> Columns {
            get {
                return _Columns;
            }
        }

        /// <summary>
        /// Reached from a child menu's ParentColumnedMenu setter after the child has already stored
        /// this menu as its parent.
        /// </summary>
        void IColumnedMenu.AddToColumns(Menu value) {
            _Columns.Add(value);
        }

        void IColumnedMenu.RemoveFromColumns(Menu value) {
            _Columns.Remove(value);
        }

        

        public Menu Footer {
            get {
                return _Footer;
            }
            set {
                // Menus are interfaces, so == is a reference comparison; assigning the current
                // footer again neither relinks nor announces.
                if(value == _Footer) return;
                // Clears the old footer's back-reference first; RemoveFromFooterParent clears it
                // only if it still points at this menu.
                if(_Footer != null) ((IMenu)_Footer).RemoveFromFooterParent(this);
                _Footer = value;
                // The new footer leaves any previous owner. If M was A's footer and B.Footer = M
                // runs, M calls A.RemoveFromFooter(M), A's footer becomes null, and M's
                // FooterParent becomes B. Only B calls AnnounceChanged.
                if(_Footer != null) ((IMenu)_Footer).AddToFooterParent(this);

                AnnounceChanged();
            }
        }

        /// <summary>
        /// Called from a menu's FooterParent setter after that menu already points here, so it only
        /// releases the previous footer's back-reference and stores value.
        /// </summary>
        void IColumnedMenu.AddToFooter(Menu value) {
            if(_Footer != value) {
                if(_Footer != null) ((IMenu)_Footer).RemoveFromFooterParent(this);
                _Footer = value;
            }
        }

        /// <summary>
        /// Clears the slot only if it still holds the given menu, so a late removal after a
        /// replacement keeps the newer footer.
        /// </summary>
        void IColumnedMenu.RemoveFromFooter(Menu value) {
            if(_Footer == value) _Footer = null;
        }
        

        public bool IncludeRecentPageLink {
            get {
                return _IncludeRecentPageLink;
            }
            set {
                // Every scalar setter here returns early on an equal value, so AnnounceChanged
                // fires only on a real change; strings compare by content, not by instance.
                if(value == _IncludeRecentPageLink) return;
                _IncludeRecentPageLink = value;
                AnnounceChanged();
            }
        }
        

        public Vector<MenuItem> Items {
            get {
                return _Items;
            }
        }

        void IMenu.AddToItems(MenuItem value) {
            _Items.Add(value);
        }

        void IMenu.RemoveFromItems(MenuItem value) {
            _Items.Remove(value);
        }

        

        public ColumnedMenu ParentColumnedMenu {
            get {
                return _ParentColumnedMenu;
            }
            set {
                if(value == _ParentColumnedMenu) return;
                // Leaves the old parent's Columns first; if that triggers
                // RemoveFromParentColumnedMenu on this object, the field is overwritten right
                // after anyway.
                if(_ParentColumnedMenu != null) ((IColumnedMenu)_ParentColumnedMenu).RemoveFromColumns(this);
                _ParentColumnedMenu = value;
                // The field is already set before AddToColumns, so if the parent's vector connects
                // back through AddToParentColumnedMenu, the guard there finds nothing to change.
                if(_ParentColumnedMenu != null) ((IColumnedMenu)_ParentColumnedMenu).AddToColumns(this);

                AnnounceChanged();
            }
        }

        /// <summary>
        /// This is the parent-initiated path, so it never calls AddToColumns on value. It only
        /// drops this menu from an earlier parent's Columns.
        /// </summary>
        void IMenu.AddToParentColumnedMenu(ColumnedMenu value) {
            if(_ParentColumnedMenu != value) {
                if(_ParentColumnedMenu != null) ((IColumnedMenu)_ParentColumnedMenu).RemoveFromColumns(this);
                _ParentColumnedMenu = value;
            }
        }

        void IMenu.RemoveFromParentColumnedMenu(ColumnedMenu value) {
            if(_ParentColumnedMenu == value) _ParentColumnedMenu = null;
        }

        

        public ColumnedMenu FooterParent {
            get {
                return _FooterParent;
            }
            set {
                if(value == _FooterParent) return;
                if(_FooterParent != null) ((IColumnedMenu)_FooterParent).RemoveFromFooter(this);
                _FooterParent = value;
                // AddToFooter on the new parent releases that parent's previous footer, so only
                // one menu keeps it as FooterParent.
                if(_FooterParent != null) ((IColumnedMenu)_FooterParent).AddToFooter(this);

                AnnounceChanged();
            }
        }

        void IMenu.AddToFooterParent(ColumnedMenu value) {
            if(_FooterParent != value) {
                if(_FooterParent != null) ((IColumnedMenu)_FooterParent).RemoveFromFooter(this);
                _FooterParent = value;
            }
        }

        void IMenu.RemoveFromFooterParent(ColumnedMenu value) {
            if(_FooterParent == value) _FooterParent = null;
        }
        

        public string Title {
            get {
                return _Title;
            }
            set {
                if(value == _Title) return;
                _Title = value;
                AnnounceChanged();
            }
        }
        

        public string Description {
            get {
                return _Description;
            }
            set {
                if(value == _Description) return;
                _Description = value;
                AnnounceChanged();
            }
        }
        

        public string HelpTopic {
            get {
                return _HelpTopic;
            }
            set {
                if(value == _HelpTopic) return;
                _HelpTopic = value;
                AnnounceChanged();
            }
        }
        

        public Page RedirectIfInvisible {
            get {
                return _RedirectIfInvisible;
            }
            set {
                if(value == _RedirectIfInvisible) return;
                _RedirectIfInvisible = value;
                AnnounceChanged();
            }
        }
        

        public string Color {
            get {
                return _Color;
            }
            set {
                if(value == _Color) return;
                _Color = value;
                AnnounceChanged();
            }
        }
        

        public string IconName {
            get {
                return _IconName;
            }
            set {
                if(value == _IconName) return;
                _IconName = value;
                AnnounceChanged();
            }
        }
        

        public string CssClass {
            get {
                return _CssClass;
            }
            set {
                if(value == _CssClass) return;
                _CssClass = value;
                AnnounceChanged();
            }
        }
        

        public Menu ParentMenu {
            get {
                return _ParentMenu;
            }
            set {
                if(value == _ParentMenu) return;
                // Same order as ParentColumnedMenu: leave the old menu's Items, store the new
                // parent, then join its Items with the field already matching.
                if(_ParentMenu != null) ((IMenu)_ParentMenu).RemoveFromItems(this);
                _ParentMenu = value;
                if(_ParentMenu != null) ((IMenu)_ParentMenu).AddToItems(this);

                AnnounceChanged();
            }
        }

        /// <summary>
        /// Parent-side entry when a menu adds this one to its Items; it removes it from an earlier
        /// parent's Items but does not add it again.
        /// </summary>
        void IMenuItem.AddToParentMenu(Menu value) {
            if(_ParentMenu != value) {
                if(_ParentMenu != null) ((IMenu)_ParentMenu).RemoveFromItems(this);
                _ParentMenu = value;
            }
        }

        void IMenuItem.RemoveFromParentMenu(Menu value) {
            if(_ParentMenu == value) _ParentMenu = null;
        }
        

        public Predicate VisibleIf {
            get {
                return _VisibleIf;
            }
            set {
                if(value == _VisibleIf) return;
                _VisibleIf = value;
                AnnounceChanged();
            }
        }
        

        /// <summary>
        /// Links Columns to each member's back-reference. Connect makes this entity the menu's
        /// ParentColumnedMenu and moves it out of any other columned menu's Columns. Neither
        /// override calls AnnounceChanged.
        /// </summary>
        private sealed class ColumnsVector: EntityVector<ColumnedMenu, Menu> {
            public ColumnsVector(ColumnedMenu thisEntity, IEntityRepository repository): base(thisEntity, repository) {
            }

            protected override void Connect(Menu value) {
                ((IMenu)value).AddToParentColumnedMenu(_thisEntity);
            }

            /// <summary>
            /// RemoveFromParentColumnedMenu checks identity, so disconnecting a menu that has
            /// already moved on keeps its newer parent.
            /// </summary>
            protected override void Disconnect(Menu value) {
                ((IMenu)value).RemoveFromParentColumnedMenu(_thisEntity);
            }
        } // ColumnsVector

        /// <summary>
        /// Same pattern for Items: connecting points the item's ParentMenu here, and disconnecting
        /// clears it only if it still points here.
        /// </summary>
        private sealed class ItemsVector: EntityVector<Menu, MenuItem> {
            public ItemsVector(Menu thisEntity, IEntityRepository repository): base(thisEntity, repository) {
            }

            protected override void Connect(MenuItem value) {
                ((IMenuItem)value).AddToParentMenu(_thisEntity);
            }

            protected override void Disconnect(MenuItem value) {
                ((IMenuItem)value).RemoveFromParentMenu(_thisEntity);
            }
        } // ItemsVector
    }
}
