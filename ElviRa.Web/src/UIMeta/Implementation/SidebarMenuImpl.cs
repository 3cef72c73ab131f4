/*
 * Keeps a sidebar menu entity whose links to other menus stay consistent from both ends. It can
 * hold an Items list, be an item of another menu, be a column of a columned menu, or be a columned
 * menu's footer. Each public link setter detaches this menu from the old other end, stores the new
 * value, attaches to the new end, and only then calls AnnounceChanged. The explicit interface
 * AddTo and RemoveFrom methods are called back from the other end and update only this side
 * without announcing. Every setter returns early on an equal value, so it raises no change event.
 */
using System;
using System.Collections.Generic;
using ElviRa.EntityStorage;
using ElviRa.EntityStorage.Impl;

namespace ElviRa.Web.UIMeta.Implementation {
    /// <summary>
    /// A sidebar menu entity with an item list plus the shared display, visibility and two-sided
    /// linkage members.
    /// </summary>
    [ImplementsEntity(typeof(SidebarMenu))]
    internal sealed class SidebarMenuImpl: EntityImpl<SidebarMenu>, SidebarMenu, ISidebarMenu, IMenu, IMenuItem, IIVisibleEntity {
        /// <summary>
        /// Its Connect and Disconnect hooks set or clear each item's ParentMenu as items enter or
        /// leave this list.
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

        public SidebarMenuImpl(string id, IEntityRepository repository): base(id, repository) {
            // Built in the constructor because the vector needs this instance as its owning
            // entity.
            _Items = new ItemsVector(this, repository);
        }


        public Vector<MenuItem> Items {
            get {
                return _Items;
            }
        }

        /// <summary>
        /// The reverse half of an item's ParentMenu setter. Connect returns early because the link
        /// already exists.
        /// </summary>
        void IMenu.AddToItems(MenuItem value) {
            _Items.Add(value);
        }

        void IMenu.RemoveFromItems(MenuItem value) {
            // Remove runs Disconnect, which clears the item's ParentMenu only while that item
            // still points at this menu.
            _Items.Remove(value);
        }

        

        /// <summary>
        /// Detach from the old parent, then attach to the new one. Null just detaches.
        /// </summary>
        public ColumnedMenu ParentColumnedMenu {
            get {
                return _ParentColumnedMenu;
            }
            set {
                if(value == _ParentColumnedMenu) return;
                if(_ParentColumnedMenu != null) ((IColumnedMenu)_ParentColumnedMenu).RemoveFromColumns(this);
                _ParentColumnedMenu = value;
                if(_ParentColumnedMenu != null) ((IColumnedMenu)_ParentColumnedMenu).AddToColumns(this);

                AnnounceChanged();
            }
        }

        /// <summary>
        /// Entered from ColumnsVector.Connect. It clears the old membership only.
        /// </summary>
        void IMenu.AddToParentColumnedMenu(ColumnedMenu value) {
            if(_ParentColumnedMenu != value) {
                // Trace for a move from parent A to parent B: A.RemoveFromColumns runs A's
                // Disconnect, which calls RemoveFromParentColumnedMenu(A). That clears the field
                // because it still equals A, and the next line then stores B.
                if(_ParentColumnedMenu != null) ((IColumnedMenu)_ParentColumnedMenu).RemoveFromColumns(this);
                _ParentColumnedMenu = value;
            }
        }

        void IMenu.RemoveFromParentColumnedMenu(ColumnedMenu value) {
            if(_ParentColumnedMenu == value) _ParentColumnedMenu = null;
        }

        

        /// <summary>
        /// Clears the old parent's footer before the new parent sets this as its footer.
        /// </summary>
        public ColumnedMenu FooterParent {
            get {
                return _FooterParent;
            }
            set {
                if(value == _FooterParent) return;
                // The old parent clears its Footer only if it is still this menu, so a parent that
                // has already taken another footer keeps it.
                if(_FooterParent != null) ((IColumnedMenu)_FooterParent).RemoveFromFooter(this);
                _FooterParent = value;
                // If the new parent already had a different footer, AddToFooter first has that
                // menu drop its FooterParent. It does not call back into AddToFooterParent here,
                // because this field already holds the new parent.
                if(_FooterParent != null) ((IColumnedMenu)_FooterParent).AddToFooter(this);

                AnnounceChanged();
            }
        }

        /// <summary>
        /// Called when a parent's Footer setter adopts this menu. The earlier parent loses its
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
                // Strings compare by content with ==, so assigning equal text, or null over null,
                // is a no-op.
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
        

        /// <summary>
        /// Reparenting across Items lists. Both lists and this field agree before the change is
        /// announced.
        /// </summary>
        public Menu ParentMenu {
            get {
                return _ParentMenu;
            }
            set {
                if(value == _ParentMenu) return;
                // Removal goes first while the field still equals the old parent. The old Items
                // vector's Disconnect then matches it in RemoveFromParentMenu and clears it.
                // Adding to the new parent afterwards runs Connect, which finds the field already
                // equal and does nothing.
                if(_ParentMenu != null) ((IMenu)_ParentMenu).RemoveFromItems(this);
                _ParentMenu = value;
                if(_ParentMenu != null) ((IMenu)_ParentMenu).AddToItems(this);

                AnnounceChanged();
            }
        }

        /// <summary>
        /// The old list drops the item, and the new list is already inserting it.
        /// </summary>
        void IMenuItem.AddToParentMenu(Menu value) {
            if(_ParentMenu != value) {
                // The old parent's Disconnect calls RemoveFromParentMenu with itself, which nulls
                // the field. The following line then stores the new parent.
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
        /// Keeps item back-pointers aligned with this sidebar's Items membership.
        /// </summary>
        private sealed class ItemsVector: EntityVector<Menu, MenuItem> {
            public ItemsVector(Menu thisEntity, IEntityRepository repository): base(thisEntity, repository) {
            }

            /// <summary>
            /// The item takes this menu as its parent and, through AddToParentMenu, leaves any
            /// other menu's Items list it was in.
            /// </summary>
            protected override void Connect(MenuItem value) {
                ((IMenuItem)value).AddToParentMenu(_thisEntity);
            }

            /// <summary>
            /// Because RemoveFromParentMenu is guarded by equality, an item that has already moved
            /// to another menu keeps its new parent.
            /// </summary>
            protected override void Disconnect(MenuItem value) {
                ((IMenuItem)value).RemoveFromParentMenu(_thisEntity);
            }
        } // ItemsVector
    }
}
