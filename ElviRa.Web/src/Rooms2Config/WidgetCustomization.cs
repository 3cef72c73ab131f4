/*
 * Defines the stored shape of a member's widget customization. The WithId subtype adds the storage
 * key, so listings can return it with each entry.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Rooms2Config
{
    public class WidgetCustomization
    {
        public string customizationName { get; set; }
        public string widgetType { get; set; }
        public object context { get; set; }
        public Dictionary<string, object> customization { get; } = new Dictionary<string, object>();
    }

    public class WidgetCustomizationWithId : WidgetCustomization
    {
        public string customizationId { get; set; }
    }
}
