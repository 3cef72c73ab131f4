/*
 * Collects action objects and hands them to client script. Render registers a script call whose
 * arguments are the executor's ID and the executor itself, which implements IJsonSerializable.
 * Serialize writes one object with an Actions array, listing the actions in the order they were
 * added.
 */
using System.Collections.Generic;
using ElviRa.Utility;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Gadgets {
    public class ActionExecutor : IJsonSerializable, IActionAggregator {
        private readonly IList<FluffyAction> _actions = new List<FluffyAction>();
        public readonly string ID = Gadget.UniqueID();
        public bool HasActions { get { return _actions.Count > 0; } }

        private void SerializeActions(JsonWriter json) {
            foreach(var action in _actions) {
                json.StartObject();
                // The runtime class name, without namespace, is written as _type before the action
                // adds its own properties to the same object.
                json.Write("_type", action.GetType().Name);
                action.Serialize(json);
                json.FinishObject();
            }
        }

        public void Render(IScriptSite scriptSite) {
            scriptSite.RegisterScript("V1Next.Gadgets.ActionExecutor.Register(#,#)", ID, this);
        }

        public void Serialize(JsonWriter json) {
            json.StartObject();
            json.StartProperty("Actions");
            json.StartArray();
            SerializeActions(json);
            json.FinishArray();
            json.FinishObject();
        }

        /// <summary>
        /// Returns the zero-based position of the new action, e.g. 2 when two actions were already
        /// present; a null action is ignored and yields -1.
        /// </summary>
        public int AddAction(FluffyAction action) {
            if (action != null){
                _actions.Add(action);
                return _actions.Count-1;
            }
            return -1;
        }

        public int Count { get { return _actions.Count; } }

        /// <summary>
        /// An executor has no menu to show a quick action in, as with SubMenuAction.
        /// </summary>
        public void SetQuickActionDisplay(string name) {
            throw new System.NotSupportedException();
        }
    }
}
