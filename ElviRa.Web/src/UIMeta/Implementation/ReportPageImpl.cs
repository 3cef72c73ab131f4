/*
 * Entity for a report page that carries display metadata (titles, description, help topic, colour,
 * icon, CSS class, layout, concept, popup and print flags, display mode), a Reports menu, a
 * VisibleIf predicate and a RedirectIfInvisible page. It also implements IMenuItem, so it can
 * belong to a Menu. The ParentMenu setter updates both the old and the new menu's Items, while the
 * explicit AddToParentMenu and RemoveFromParentMenu change only this side. All other setters skip
 * equal values and otherwise store the value and call AnnounceChanged.
 */
namespace ElviRa.Web.UIMeta.Implementation {
    using System;
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;
    using ElviRa.Web;
    using ElviRa.Web.Util;

    /// <summary>
    /// IMenuItem is implemented beside ReportPage so that code holding an IMenuItem can reach
    /// AddToParentMenu and RemoveFromParentMenu, which stay hidden on the ReportPage surface.
    /// </summary>
    [ImplementsEntityAttribute(typeof(ReportPage))]
    sealed class ReportPageImpl : EntityImpl<ReportPage>, ReportPage, IMenuItem {
        public ReportPageImpl(string id, IEntityRepository repository) : base(id, repository) {}
        string _ShortTitle;
        public string ShortTitle {
            get {
                return _ShortTitle;
            }
            set {
                if (value == _ShortTitle) { 
                    return;
                }
                _ShortTitle = value;
                AnnounceChanged();
            }
        }
        PageLayout _Layout;
        public PageLayout Layout {
            get {
                return _Layout;
            }
            set {
                if (value == _Layout) { 
                    return;
                }
                _Layout = value;
                AnnounceChanged();
            }
        }
        string _Concept;
        public string Concept {
            get {
                return _Concept;
            }
            set {
                if (value == _Concept) { 
                    return;
                }
                _Concept = value;
                AnnounceChanged();
            }
        }
        bool _IsPopup;
        public bool IsPopup {
            get {
                return _IsPopup;
            }
            set {
                // A bool field starts as false, so setting IsPopup to false on a fresh page hits
                // this guard and raises no change.
                if (value == _IsPopup) { 
                    return;
                }
                _IsPopup = value;
                AnnounceChanged();
            }
        }
        bool _HasPrintOption;
        public bool HasPrintOption {
            get {
                return _HasPrintOption;
            }
            set {
                if (value == _HasPrintOption) { 
                    return;
                }
                _HasPrintOption = value;
                AnnounceChanged();
            }
        }
        DisplayMode _DisplayMode;
        public DisplayMode DisplayMode {
            get {
                return _DisplayMode;
            }
            set {
                if (value == _DisplayMode) { 
                    return;
                }
                _DisplayMode = value;
                AnnounceChanged();
            }
        }
        Menu _Reports;
        public Menu Reports {
            get {
                return _Reports;
            }
            set {
                // Reports is a plain reference: unlike ParentMenu, setting it never touches any
                // menu's Items.
                if (value == _Reports) { 
                    return;
                }
                _Reports = value;
                AnnounceChanged();
            }
        }
        string _Title;
        public string Title {
            get {
                return _Title;
            }
            set {
                if (value == _Title) { 
                    return;
                }
                _Title = value;
                AnnounceChanged();
            }
        }
        string _Description;
        public string Description {
            get {
                return _Description;
            }
            set {
                if (value == _Description) { 
                    return;
                }
                _Description = value;
                AnnounceChanged();
            }
        }
        string _HelpTopic;
        public string HelpTopic {
            get {
                return _HelpTopic;
            }
            set {
                if (value == _HelpTopic) { 
                    return;
                }
                _HelpTopic = value;
                AnnounceChanged();
            }
        }
        Page _RedirectIfInvisible;
        public Page RedirectIfInvisible {
            get {
                return _RedirectIfInvisible;
            }
            set {
                // RedirectIfInvisible is stored and announced like any other field; nothing in
                // this class links it to VisibleIf.
                if (value == _RedirectIfInvisible) { 
                    return;
                }
                _RedirectIfInvisible = value;
                AnnounceChanged();
            }
        }
        string _Color;
        public string Color {
            get {
                return _Color;
            }
            set {
                if (value == _Color) { 
                    return;
                }
                _Color = value;
                AnnounceChanged();
            }
        }
        string _IconName;
        public string IconName {
            get {
                return _IconName;
            }
            set {
                if (value == _IconName) { 
                    return;
                }
                _IconName = value;
                AnnounceChanged();
            }
        }
        string _CssClass;
        public string CssClass {
            get {
                return _CssClass;
            }
            set {
                if (value == _CssClass) { 
                    return;
                }
                _CssClass = value;
                AnnounceChanged();
            }
        }
        /// <summary>
        /// ParentMenu is the only reference field here that is mirrored in another entity, through
        /// the IMenu AddToItems and RemoveFromItems calls.
        /// </summary>
        Menu _ParentMenu;
        public Menu ParentMenu {
            get {
                return _ParentMenu;
            }
            set {
                if (value == _ParentMenu) { 
                    return;
                }
                // Removal from the old menu must come before the assignment, because afterwards
                // _ParentMenu already points to the new menu. For example, moving from menu A to
                // menu B calls A.RemoveFromItems(this) and then B.AddToItems(this), while setting
                // null only removes the page from A.
                if(_ParentMenu != null)((IMenu)_ParentMenu).RemoveFromItems(this);
                _ParentMenu = value;
                if(_ParentMenu != null)((IMenu)_ParentMenu).AddToItems(this);
                AnnounceChanged();
            }
        }
        /// <summary>
        /// Switches the parent without calling AddToItems on the new menu and without
        /// AnnounceChanged. Only the old menu's RemoveFromItems is called, and the new menu's Items
        /// are left untouched.
        /// </summary>
        void IMenuItem.AddToParentMenu(Menu value) {
            if(_ParentMenu != value) {
                if(_ParentMenu != null)((IMenu)_ParentMenu).RemoveFromItems(this);
                _ParentMenu = value;
            }
        }

        /// <summary>
        /// Clears the parent only when the given menu is the current one, so a call for a menu the
        /// page has already left does nothing. No menu is notified and no change is announced.
        /// </summary>
        void IMenuItem.RemoveFromParentMenu(Menu value) {
            if(_ParentMenu == value) {
                _ParentMenu = null;
            }
        }

        Predicate _VisibleIf;
        public Predicate VisibleIf {
            get {
                return _VisibleIf;
            }
            set {
                // VisibleIf follows the plain setter pattern; assigning the same Predicate again,
                // or null over null, returns before AnnounceChanged.
                if (value == _VisibleIf) { 
                    return;
                }
                _VisibleIf = value;
                AnnounceChanged();
            }
        }
    }
}
