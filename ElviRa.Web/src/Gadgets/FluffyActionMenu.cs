/*
 * Collects actions and renders them as one menu element, then registers the menu with the script
 * site for client use. Render writes nothing when no action was added. A single action without a
 * forced label is shown directly. Otherwise the quick slot shows the default quick action, or else
 * the set label, or else a wrench icon alone; the first two also get a dropdown arrow. RenderMenu
 * sets QuickActionIndex before RenderScript registers the menu, so the index is in place when it
 * is serialized.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using ElviRa.Utility;
using ElviRa.Web.Controls;
using static ElviRa.Web.Controls.ButtonClass;
using ElviRa.Web.Models;

namespace ElviRa.Web.Gadgets {
    public class FluffyActionMenu : IRenderable, IJsonSerializable, IActionAggregator {
        public enum MenuTypeList { Toolbox, RowMenu, MultiSelect, Arrow };
        private readonly IScriptSite _scriptSite;
        private readonly IList<FluffyAction> _actions = new List<FluffyAction>();
        private MenuTypeList _menuType;
        private string _quickActionDisplayLabel;
        private string _id;

        public FluffyActionMenu(IScriptSite scriptSite) {
            _scriptSite = scriptSite;
            MenuButtonType = ButtonType.iconButton;
        }

        /// <summary>
        /// Setting the type also resets the tooltips. MultiSelect sets both tooltips; Toolbox and
        /// Arrow clear both; any other type sets only ToolTip. Calling this after
        /// SetQuickActionDisplay brings back tooltips that it cleared.
        /// </summary>
        public MenuTypeList MenuType {
            get { return _menuType; }
            set {
                _menuType = value;
                if (_menuType == MenuTypeList.MultiSelect) {
                    ToolTip = Global.Loc.Resolve("Tooltip'Other Actions...");
                    DisabledToolTip = Global.Loc.Resolve("Tooltip'Action Menu: Select checkboxes to enable");
                }
                else if (_menuType == MenuTypeList.Toolbox) {
                    ToolTip = null;
                    DisabledToolTip = null;
                }
                else if(_menuType == MenuTypeList.Arrow) {
                    ToolTip = null;
                    DisabledToolTip = null;
                }
                else {
                    ToolTip = Global.Loc.Resolve("Tooltip'Other Actions...");
                    DisabledToolTip = null;
                }
            }
        }

        public bool MultiSelect { get; set; }
        public string ToolTip { get; set; }
        public string DisabledToolTip { get; set; }
        public bool IsDisabled { get; set; }
        private bool ForceQuickActionDisplay { get; set; }
        public ButtonType MenuButtonType { get; set; }
        public string ActionsClass { get; set; }
        private int? QuickActionIndex { get; set; }

        public void SetQuickActionDisplay(string name) {
            SetQuickActionDisplay(name, false);
        }

        /// <summary>
        /// Clears both tooltips. With force set, even a single action goes through the label,
        /// default-action and wrench choice in place of direct display.
        /// </summary>
        public void SetQuickActionDisplay(string name, bool force) {
            ForceQuickActionDisplay = force;
            _quickActionDisplayLabel = name;
            ToolTip = DisabledToolTip = null;
        }

        /// <summary>
        /// A null action is ignored and returns -1. Otherwise the result is the action's list
        /// index, the same index that DefaultActionIndex and QuickActionIndex use.
        /// </summary>
        public int AddAction(FluffyAction action) {
            if(action == null) {
                return -1;
            }
            _actions.Add(action);
            return _actions.Count - 1;
        }

        public int Count {
            get { return _actions.Count; }
        }

        public bool HasActions {
            get { return _actions.Count > 0; }
        }

        public void Render(HtmlTextWriter writer) {
            if(HasActions) {
                RenderMenu(writer);
                RenderScript();
            }
        }

        protected virtual void RenderMenu(HtmlTextWriter writer) {
            var menu = new V1Div("actions standAlone");
            menu.AddClass(MenuButtonType.ClassName);
            menu.Attributes.Add("id", ID);
            menu.Attributes.Add("_parentid", ID);

            if(_actions.Count == 1 && !ForceQuickActionDisplay) {
                RenderQuickAction(menu, 0);
            } else {

                var defaultActionIndex = DefaultActionIndex;
                if(defaultActionIndex == null && _quickActionDisplayLabel == null) {
                    RenderWrenchQuickDisplay(menu);
                } else {
                    if(defaultActionIndex == null) {
                        RenderLabelQuickDisplay(menu);
                    } else {
                        RenderQuickAction(menu, defaultActionIndex.Value);
                    }

                    var arrow = new V1Link("quick-action-arrow");
                    var chevron = new V1Svg(new IconModel("chevron", null, "down-chevron"));
                    arrow.AddControl(chevron);
                    arrow.Attributes.Add("_handler", "image");
                    arrow.Attributes.Add("data-trackingid", "cta-more");
                    arrow.ID = ArrowID;
                    menu.AddControl(arrow);
                }
            }

            menu.Render(writer);
        }

        private void RenderQuickAction(V1Div menu, int actionIndex) {
            QuickActionIndex = actionIndex;
            var action = _actions[actionIndex];
            // An inactive action gets the "disabled" class and no _handler attribute.
            var quick = action.Inactive ? null : "quick";
            var actionText = new V1Link("quick-action-text default-action"){action.Title};
            if(action.Inactive) {
                actionText.AddClass("disabled");
            }
            if (quick != null) {
                actionText.Attributes.Add("_handler", quick);
            }

            menu.Add(actionText);
        }

        private void RenderWrenchQuickDisplay(V1Div menu) {
            var wrench = new V1Link("quick-action-wrench");
            var wrenchIcon = new V1Svg(new IconModel("wrench"));
            // The wrench uses ArrowID, the same id the dropdown arrow uses in the other layouts;
            // only one of the two is rendered in a menu.
            wrench.ID = ArrowID;
            wrench.AddControl(wrenchIcon);
            wrench.Attributes.Add("_handler", "image");
            wrench.Attributes.Add("data-trackingid", "cta-speed-dial");
            menu.Add(wrench);
        }

        private void RenderLabelQuickDisplay(V1Div menu) {
            var quickLabel = new V1Link("quick-action-text"){_quickActionDisplayLabel};
            quickLabel.Attributes.Add("_handler", "image");
            quickLabel.Attributes.Add("data-trackingid", "cta-fab-extended");
            menu.Add(quickLabel);
        }

        /// <summary>
        /// Returns the first Quick action that is active, or else the first Quick action even if
        /// inactive, or else null. For example, with [quick inactive, not quick, quick active] the
        /// index is 0 at first and then 2, where the loop stops.
        /// </summary>
        private int? DefaultActionIndex {
            get {
                int? result = null;
                for(int index = 0; index < _actions.Count; index++) {
                    var action = _actions[index];
                    if(action.Quick) {
                        if(!action.Inactive || result == null) {
                            result = index;
                            if(!action.Inactive) {
                                break;
                            }
                        }
                    }
                }
                return result;
            }
        }

        private void RenderScript() {
            _scriptSite.RegisterArray("V1Next.Gadgets.FluffyActionMenu", this, "V1Next.Gadgets.FluffyActionMenu.Register(#)");
        }

        /// <summary>
        /// Created once from Gadget.UniqueID, so every ID derived from it by a suffix stays the
        /// same across renders and serialization.
        /// </summary>
        protected string ID {
            get {
                if(_id == null) {
                    _id = Gadget.UniqueID();
                }
                return _id;
            }
        }

        protected string TableID {
            get { return ID + "_table"; }
        }

        protected string ArrowID {
            get { return ID + "_arrow"; }
        }

        private string WrenchID {
            get { return ID + "_wrench"; }
        }

        private void SerializeActions(JsonWriter json) {
            foreach(var action in _actions) {
                json.StartObject();
                // Each action object starts with _type set to the action's runtime class name,
                // followed by its own fields.
                json.Write("_type", action.GetType().Name);
                action.Serialize(json);
                json.FinishObject();
            }
        }

        /// <summary>
        /// The optional fields are written only when true, non-empty or set, so a missing key means
        /// the default. ID and the Actions array are always written.
        /// </summary>
        public void Serialize(JsonWriter json) {
            json.StartObject();
            json.Write("ID", ID);
            if(MultiSelect) {
                json.Write("MultiSelect", MultiSelect);
            }
            if(!string.IsNullOrEmpty(ToolTip)) {
                json.Write("ToolTip", ToolTip);
            }
            if(!string.IsNullOrEmpty(DisabledToolTip)) {
                json.Write("DisabledToolTip", DisabledToolTip);
            }
            if(IsDisabled) {
                json.Write("IsDisabled", IsDisabled);
            }
            if(QuickActionIndex.HasValue) {
                json.Write("QuickActionIndex", QuickActionIndex.Value);
            }
            if(ActionsClass != null) {
                json.Write("ActionsClass", ActionsClass);
            }

            json.StartProperty("Actions");
            json.StartArray();
            SerializeActions(json);
            json.FinishArray();
            json.FinishObject();
        }

    }
}
