/*
 * Stores a widget page entity that can be placed as an item inside a menu. Its ParentMenu link is
 * kept on both ends: the setter leaves the old menu's Items, records the new menu, joins its Items
 * and announces the change, while the explicit IMenuItem hooks are callbacks from a menu's Items
 * vector that adjust only the field. Its other references, such as the layout, the reports menu,
 * the redirect page and the visibility predicate, are one-way: setting them notifies nobody but
 * this entity's own change announcement. Every setter returns early, without announcing, when the
 * value is unchanged.
 */
using System;
using ElviRa.EntityStorage;
using ElviRa.EntityStorage.Impl;

namespace ElviRa.Web.UIMeta.Implementation {
    [ImplementsEntity(typeof(WidgetPage))]
    internal sealed class WidgetPageImpl : EntityImpl<WidgetPage>, WidgetPage, IMenuItem {
        /// <summary>
        /// Free-form text; nothing here parses or checks it.
        /// </summary>
        private String _Contents;
        /// <summary>
        /// One-way reference: the layout is not told which pages use it.
        /// </summary>
        private PageLayout _Layout;
        private String _Concept;
        private Boolean _IsPopup;
        private Boolean _HasPrintOption;
        private ElviRa.Web.Util.DisplayMode _DisplayMode;
        /// <summary>
        /// A Menu held only as a plain reference, unlike ParentMenu; setting it does not add this
        /// page to that menu's Items.
        /// </summary>
        private Menu _Reports;
        private String _Title;
        private String _Description;
        private String _HelpTopic;
        private Page _RedirectIfInvisible;
        private String _Color;
        private String _IconName;
        private String _CssClass;
        private Menu _ParentMenu;
        private Predicate _VisibleIf;
        
        public WidgetPageImpl(String id, IEntityRepository repository): base(id, repository) {
        }
        
        public String Contents {
            get {
                return this._Contents;
            }
            set {
                // String == compares by value, so assigning an equal string is a no-op with no
                // announcement.
                if ((value == this._Contents)) {
                    return;
                }
                this._Contents = value;
                this.AnnounceChanged();
            }
        }
        
        public PageLayout Layout {
            get {
                return this._Layout;
            }
            set {
                // Reference comparison: only a different PageLayout instance counts as a change.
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
                // Boolean comparison, so rewriting the same flag announces nothing.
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
                // Same no-op-on-equal rule as IsPopup.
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
                // Compared with ==, so reassigning the current display mode announces nothing.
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
                // Compared by reference and stored without any back-link or hook call into the
                // menu.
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
                // Reference comparison; the page stored here keeps no link back to this page.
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
                // Leave the old menu's Items first, so the page is not left listed in the menu it
                // is leaving.
                if ((this._ParentMenu != null)) {
                    ((IMenu)(this._ParentMenu)).RemoveFromItems(this);
                }
                // Assigned before AddToItems, so when the new menu's vector calls back into
                // AddToParentMenu with that same menu there is nothing left to change.
                this._ParentMenu = value;
                if ((this._ParentMenu != null)) {
                    ((IMenu)(this._ParentMenu)).AddToItems(this);
                }
                // Announced once, after both the old and new menus have been updated.
                this.AnnounceChanged();
            }
        }
        
        /// <summary>
        /// Hook called from a menu's Items vector when this page is connected to it. It removes the
        /// page from its previous menu's Items and records the new parent, but does not add itself
        /// or announce. Example: a page in menu A being added to menu B leaves A's Items and then
        /// points at B.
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
        /// Clears the parent only when it still names the given menu, so a removal arriving from a
        /// menu the page already left does nothing.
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
                // Compared by reference; the predicate is only stored here, not evaluated.
                if ((System.Object.ReferenceEquals(value, this._VisibleIf) == true)) {
                    return;
                }
                this._VisibleIf = value;
                this.AnnounceChanged();
            }
        }
    }
}
