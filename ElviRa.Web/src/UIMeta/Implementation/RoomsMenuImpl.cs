/*
 * Stores a rooms menu entity: the shared menu and menu-item state plus two boolean options,
 * HideTeamRooms and HidePlanningRooms. The two options are stored and announced here, but nothing
 * in this class reads them. It owns an items vector and can sit as an item of a menu, a column of
 * a columned menu, or a footer. Each public link setter unhooks the previous partner, stores the
 * new value, hooks the partner back, and calls AnnounceChanged last. The explicit interface
 * methods are the partner's way to adjust this side silently.
 */
using System;
using System.Collections.Generic;
using ElviRa.EntityStorage;
using ElviRa.EntityStorage.Impl;

namespace ElviRa.Web.UIMeta.Implementation {
    /// <summary>
    /// The attribute binds this class to the RoomsMenu entity interface; IMenu and IMenuItem give
    /// it the same link methods as the other menu classes.
    /// </summary>
    [ImplementsEntity(typeof(RoomsMenu))]
    internal sealed class RoomsMenuImpl: EntityImpl<RoomsMenu>, RoomsMenu, IRoomsMenu, IMenu, IMenuItem, IIVisibleEntity {
        /// <summary>
        /// Both flags start false, the bool default, until their setters run.
        /// </summary>
        private bool _HideTeamRooms;
        private bool _HidePlanningRooms;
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

        public RoomsMenuImpl(string id, IEntityRepository repository): base(id, repository) {
            _Items = new ItemsVector(this, repository);
        }


        public bool HideTeamRooms {
            get {
                return _HideTeamRooms;
            }
            set {
                // Setting a flag to its current state returns early, so no change is announced.
                if(value == _HideTeamRooms) return;
                _HideTeamRooms = value;
                AnnounceChanged();
            }
        }
        

        public bool HidePlanningRooms {
            get {
                return _HidePlanningRooms;
            }
            set {
                if(value == _HidePlanningRooms) return;
                _HidePlanningRooms = value;
                AnnounceChanged();
            }
        }
        

        public Vector<MenuItem> Items {
            get {
                return _Items;
            }
        }

        /// <summary>
        /// Reached from an item's ParentMenu setter once the item already points at this menu.
        /// </summary>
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
                // Reference comparison; an unchanged parent skips both the relinking and
                // AnnounceChanged.
                if(value == _ParentColumnedMenu) return;
                // Removal from the old parent's Columns runs before the field changes, so any
                // back-call into RemoveFromParentColumnedMenu still sees the old parent and
                // matches it.
                if(_ParentColumnedMenu != null) ((IColumnedMenu)_ParentColumnedMenu).RemoveFromColumns(this);
                _ParentColumnedMenu = value;
                // The new parent is stored first, so when its column vector connects back,
                // AddToParentColumnedMenu sees an equal value and stops.
                if(_ParentColumnedMenu != null) ((IColumnedMenu)_ParentColumnedMenu).AddToColumns(this);

                AnnounceChanged();
            }
        }

        /// <summary>
        /// Parent-side entry. It never calls AddToColumns on value, which is already adding this
        /// menu, but it does leave an earlier parent's Columns.
        /// </summary>
        void IMenu.AddToParentColumnedMenu(ColumnedMenu value) {
            if(_ParentColumnedMenu != value) {
                if(_ParentColumnedMenu != null) ((IColumnedMenu)_ParentColumnedMenu).RemoveFromColumns(this);
                _ParentColumnedMenu = value;
            }
        }

        /// <summary>
        /// Clears only when value is still the stored parent, so an outdated removal cannot undo a
        /// newer assignment.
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
                // RemoveFromFooter on the old parent clears its Footer only if that slot still
                // holds this menu.
                if(_FooterParent != null) ((IColumnedMenu)_FooterParent).RemoveFromFooter(this);
                _FooterParent = value;
                // AddToFooter on the new parent drops the back-reference of whatever footer it had
                // before, so that menu's FooterParent becomes null.
                if(_FooterParent != null) ((IColumnedMenu)_FooterParent).AddToFooter(this);

                AnnounceChanged();
            }
        }

        /// <summary>
        /// Called while a columned menu's Footer setter runs; the earlier footer parent loses this
        /// menu before the field changes.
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
                // Each string setter compares by content, so assigning an equal string from
                // another instance neither stores it nor announces.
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
                // Leaves the old parent's Items first, then stores the new parent before joining
                // its Items, so the connect step finds the field already matching.
                if(_ParentMenu != null) ((IMenu)_ParentMenu).RemoveFromItems(this);
                _ParentMenu = value;
                if(_ParentMenu != null) ((IMenu)_ParentMenu).AddToItems(this);

                AnnounceChanged();
            }
        }

        /// <summary>
        /// Called from the parent side; it leaves an earlier parent's Items and stores value
        /// without adding itself again.
        /// </summary>
        void IMenuItem.AddToParentMenu(Menu value) {
            if(_ParentMenu != value) {
                if(_ParentMenu != null) ((IMenu)_ParentMenu).RemoveFromItems(this);
                _ParentMenu = value;
            }
        }

        /// <summary>
        /// Identity-checked, so disconnecting from a menu this item has already left keeps the
        /// current parent.
        /// </summary>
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
        /// Ties Items to each item's ParentMenu. Connect moves the item here from any other menu,
        /// and Disconnect clears its field only when it still names this menu; neither announces a
        /// change.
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
