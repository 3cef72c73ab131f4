/*
 * A menu entry with display settings and a parent-menu link, and no children of its own. Each
 * setter skips a value equal to the stored one and otherwise stores it and announces the change.
 * ParentMenu stays in step with the parent's Items: the public setter edits the old and new
 * parents, and the IMenuItem callbacks adjust only this side when a parent starts the change.
 * Reference guards in those callbacks end the round trip between entry and menu.
 */
using System;
using ElviRa.EntityStorage;
using ElviRa.EntityStorage.Impl;

namespace ElviRa.Web.UIMeta.Implementation {
    /// <summary>
    /// Sidebar entry: an item of a menu with display settings and no children.
    /// </summary>
    [ImplementsEntity(typeof(SidebarEntity))]
    internal sealed class SidebarEntityImpl : EntityImpl<SidebarEntity>, SidebarEntity, IMenuItem {
        /// <summary>
        /// Backing fields. String setters compare text, and the Page, Menu and Predicate setters
        /// compare identity.
        /// </summary>
        private String _Title;
        private String _Description;
        private String _HelpTopic;
        private Page _RedirectIfInvisible;
        private String _Color;
        private String _IconName;
        private String _CssClass;
        /// <summary>
        /// Must match membership in that menu's Items. The IMenuItem methods also write it, without
        /// announcing.
        /// </summary>
        private Menu _ParentMenu;
        private Predicate _VisibleIf;
        
        public SidebarEntityImpl(String id, IEntityRepository repository): base(id, repository) {
        }
        
        public String Title {
            get {
                return this._Title;
            }
            set {
                // Value comparison; a no-op assignment raises no change notice.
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
                // One-sided reference: the target page is not told it is used as a redirect here.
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
                // Example: storing null over "" counts as a change, because == treats null and an
                // empty string as different.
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
                // Reference check keeps a same-parent assignment from touching the parent's Items.
                if ((System.Object.ReferenceEquals(value, this._ParentMenu) == true)) {
                    return;
                }
                // The old parent removes this entry first, then the new parent adds it, so the
                // entry is never listed by two menus.
                if ((this._ParentMenu != null)) {
                    ((IMenu)(this._ParentMenu)).RemoveFromItems(this);
                }
                // When moving from menu A to menu B, A's removal has already called
                // RemoveFromParentMenu(A) and nulled the field. B's AddToItems then calls
                // AddToParentMenu(B) back, which finds B already stored and stops.
                this._ParentMenu = value;
                if ((this._ParentMenu != null)) {
                    ((IMenu)(this._ParentMenu)).AddToItems(this);
                }
                // Announced once, after the old parent, the new parent and this field all agree.
                this.AnnounceChanged();
            }
        }
        
        /// <summary>
        /// Called when a parent adds this entry; sets this side only and releases a different
        /// former parent.
        /// </summary>
        void IMenuItem.AddToParentMenu(Menu value) {
            // If a menu adds this entry while another menu is its parent, the old parent drops the
            // entry first, so the entry never sits in two Items vectors. No notice is raised on
            // this path.
            if ((System.Object.ReferenceEquals(this._ParentMenu, value) == false)) {
                if ((this._ParentMenu != null)) {
                    ((IMenu)(this._ParentMenu)).RemoveFromItems(this);
                }
                this._ParentMenu = value;
            }
        }
        
        /// <summary>
        /// Clears only when the given menu is still the parent.
        /// </summary>
        void IMenuItem.RemoveFromParentMenu(Menu value) {
            if ((System.Object.ReferenceEquals(this._ParentMenu, value) == true)) {
                // Nothing is announced; a removal started from the menu side leaves the change
                // notice to that side.
                this._ParentMenu = null;
            }
        }
        
        public Predicate VisibleIf {
            get {
                return this._VisibleIf;
            }
            set {
                // Identity check: a different Predicate object counts as a change even if it would
                // give the same result.
                if ((System.Object.ReferenceEquals(value, this._VisibleIf) == true)) {
                    return;
                }
                this._VisibleIf = value;
                this.AnnounceChanged();
            }
        }
    }
}
