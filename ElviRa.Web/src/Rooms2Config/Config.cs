/*
 * Holds the data shape of a room layout: name and id, feature flags, and views that each hold
 * widgets with optional customization data. The lists and dictionaries are get-only with
 * initializers, so they are never null and are filled by adding entries.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Rooms2Config
{
    public class Config
    {
        public string roomName { get; set; }
        public string roomId { get; set; }

        public bool isGlobal
        {
            get
            {
                // Both a null id and the literal "GLOBAL" count as global.
                return roomId == null || roomId == "GLOBAL";
            }
        }

        /// <summary>
        /// Nullable, so an unset value stays distinct from false.
        /// </summary>
        public bool? isOkrEnabled { get; set; }
        public bool isSageEnabledAtSystemLevel { get; set; }
        public bool hasLlmProxy
        {
            get
            {
                // Always true, whatever the other settings are.
                return true;
            }
        }

        public bool isReleasePlanningEnabled { get; set; }
        public List<View> views { get; } = new List<View>();
        public Dictionary<string, object> additionalProperties { get; } = new Dictionary<string, object>();
    }

    public class View
    {
        public string viewName { get; set; }
        public List<Widget> widgets { get; } = new List<Widget>();
    }

    public class Widget
    {
        public string widgetType { get; set; }
        public string widgetId { get; set; }
        /// <summary>
        /// Free-form object whose shape depends on the widget type.
        /// </summary>
        public object context { get; set; }
        public Dictionary<string, object> customization { get; } = new Dictionary<string, object>();

        /// <summary>
        /// Lets a widget point at a saved customization by its id.
        /// </summary>
        public string customizationId { get; set; }
        public string customizationName { get; set; }
    }
}
