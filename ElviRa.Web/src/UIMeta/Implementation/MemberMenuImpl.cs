/*
 * Stores a member menu entity, which holds a vector of menu items. It can itself be an item of
 * another menu, a column of a columned menu, or a columned menu's footer. It has no columns or
 * footer of its own. Each link is kept on both ends: a public setter unhooks the old partner,
 * stores the new one, hooks the partner back and then announces the change. The explicit interface
 * methods let the partner update this side without any announcement.
 */
using System;
using System.Collections.Generic;
using ElviRa.EntityStorage;
using ElviRa.EntityStorage.Impl;

namespace ElviRa.Web.UIMeta.Implementation {
    /// <summary>
    /// MemberMenu adds no members to Menu, so everything here is the shared menu and menu-item
    /// state behind the attribute's entity type.
    /// </summary>
    [ImplementsEntity(typeof(MemberMenu))]
    internal sealed class MemberMenuImpl: EntityImpl<MemberMenu>, MemberMenu, IMemberMenu, IMenu, IMenuItem, IIVisibleEntity {
        /// <summary>
        /// The only collection in this class; it is created in the constructor with this as owner
        /// and exposed unchanged through Items.
        /// </summary>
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

        public MemberMenuImpl(string id, IEntityRepository repository): base(id, repository) {
            _Items = new ItemsVector(this, repository);
        }


        public Vector<MenuItem> Items {
            get {
                return _Items;
            }
        }

        /// <summary>
        /// Reached from an item's ParentMenu setter after the item has already stored this menu as
        /// its parent.
        /// </summary>
        void IMenu.AddToItems(MenuItem value) {
            _Items.Add(value);
        }

        /// <summary>
        /// Reached when an item's ParentMenu setter moves it elsewhere or sets it to null.
        /// </summary>
        void IMenu.RemoveFromItems(MenuItem value) {
            _Items.Remove(value);
        }

        

        public ColumnedMenu ParentColumnedMenu {
            get {
                return _ParentColumnedMenu;
            }
            set {
                // This is a reference comparison of interface values, so re-assigning the current
                // parent does nothing, not even AnnounceChanged.
                if(value == _ParentColumnedMenu) return;
                if(_ParentColumnedMenu != null) ((IColumnedMenu)_ParentColumnedMenu).RemoveFromColumns(this);
                _ParentColumnedMenu = value;
                // The field is assigned before AddToColumns, so a connect-back through
                // AddToParentColumnedMenu finds it already equal and returns.
                if(_ParentColumnedMenu != null) ((IColumnedMenu)_ParentColumnedMenu).AddToColumns(this);

                AnnounceChanged();
            }
        }

        /// <summary>
        /// Handles the parent-initiated direction. It drops this menu from an earlier parent's
        /// Columns and does not add itself to value's Columns, because value is already doing that.
        /// </summary>
        void IMenu.AddToParentColumnedMenu(ColumnedMenu value) {
            if(_ParentColumnedMenu != value) {
                if(_ParentColumnedMenu != null) ((IColumnedMenu)_ParentColumnedMenu).RemoveFromColumns(this);
                _ParentColumnedMenu = value;
            }
        }

        /// <summary>
        /// The identity check keeps a stale removal from wiping a parent that was set later.
        /// </summary>
        void IMenu.RemoveFromParentColumnedMenu(ColumnedMenu value) {
            if(_ParentColumnedMenu == value) _ParentColumnedMenu = null;
        }

        

        public ColumnedMenu FooterParent {
            get {
                return _FooterParent;
            }
            set {
                if(value == _FooterParent) return;
                // Frees the old footer parent's Footer slot; RemoveFromFooter there clears it only
                // if it still holds this menu.
                if(_FooterParent != null) ((IColumnedMenu)_FooterParent).RemoveFromFooter(this);
                _FooterParent = value;
                // Example: if X was P's footer and this menu's FooterParent becomes P, AddToFooter
                // makes X's FooterParent null and sets P.Footer to this menu.
                if(_FooterParent != null) ((IColumnedMenu)_FooterParent).AddToFooter(this);

                AnnounceChanged();
            }
        }

        /// <summary>
        /// Called from a columned menu's Footer setter, so value already holds this menu; leaving
        /// the earlier footer parent first keeps that one from still listing this menu as its
        /// footer.
        /// </summary>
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
                // Scalar setters share one rule: an equal value returns early, strings compare by
                // content, and only a real change calls AnnounceChanged.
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
                // Leaves the old parent's Items before storing the new parent, then joins the new
                // parent's Items with the field already set, so the echo through AddToParentMenu
                // is a no-op.
                if(_ParentMenu != null) ((IMenu)_ParentMenu).RemoveFromItems(this);
                _ParentMenu = value;
                if(_ParentMenu != null) ((IMenu)_ParentMenu).AddToItems(this);

                AnnounceChanged();
            }
        }

        /// <summary>
        /// Used when the parent menu adds this item. It only removes the item from an earlier
        /// parent's Items and stores value.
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
        /// Keeps Items and each item's ParentMenu in step. Connect points the item here and moves
        /// it out of another menu's Items, while Disconnect clears the item's field only if it
        /// still names this menu.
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
