/*
 * Turns an ActionMenu entity into the list of actions a menu renders, plus its button style;
 * ReportActionMenuController changes only the label. The entity and the controller factory arrive
 * through setters and must both be set before Actions is first read, because each ActionItem is
 * resolved to its own controller through the factory.
 */
using System.Collections.Generic;
using ElviRa.EntityStorage;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Injection;
using ElviRa.Web.MetaRender;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers {
    public class ActionMenuController : IActionMenuController, INeedEntity, INeedEntityControllerFactory {
        protected ActionMenu _menu;
        protected IEntityControllerFactory _entityControllerFactory;
        private ICollection<FluffyAction> _actions;

        public IEntity Entity {
            // The cast throws InvalidCastException for any entity that is not an ActionMenu.
            set { _menu = (ActionMenu)value; }
        }

        public IEntityControllerFactory EntityControllerFactory {
            set { _entityControllerFactory = value; }
        }

        public IEnumerable<string> Uses {
            get { return _menu.Uses; }
        }

        public ICollection<FluffyAction> Actions {
            get {
                // The list is built once on first read and cached, so later changes to the menu or
                // to item visibility are not reflected. Items whose controller reports
                // IsActionVisible false are left out; if the DefaultAction is one of them, no
                // action is marked Quick.
                if(_actions == null) {
                    _actions = new List<FluffyAction>();
                    foreach(ActionItem actionItem in _menu.Actions) {
                        var actionController = (IActionItemController)_entityControllerFactory.GetController(actionItem);

                        if(actionController.IsActionVisible) {
                            FluffyAction fluffyAction = actionController.CreateAction();
                            fluffyAction.Quick = (actionItem == _menu.DefaultAction);
                            _actions.Add(fluffyAction);
                        }
                    }
                }
                return _actions;
            }
        }

        public virtual string Label {
            get { return null; }
        }

        public ButtonClass.ButtonType ButtonType {
            get {
                // A null or unrecognised ButtonType string falls back to standard, overwriting
                // whatever TryGet placed in result.
                if(_menu.ButtonType == null || !ButtonClass.ButtonType.TryGet(_menu.ButtonType, out var result)) {
                    result = ButtonClass.ButtonType.standard;
                }
                return result;
            }
        }
    }

    public class ReportActionMenuController : ActionMenuController {
        public override string Label {
            get { return "Image'Title'ReportMenuIcon"; }
        }
    }
}
