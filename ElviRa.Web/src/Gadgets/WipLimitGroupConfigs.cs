/*
 * A list of UI groupings with lookup by pivot name, plus an explicit cast that builds the typed
 * list from an untyped ArrayList.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

namespace ElviRa.Web.Gadgets {
    [System.Serializable]
    public class WipLimitGroupConfigs : List<UIWipGrouping> {
        public WipLimitGroupConfigs(IEnumerable<UIWipGrouping> list) : base(list) {
        }

        public WipLimitGroupConfigs() {
        }

        /// <summary>
        /// Serializes the ArrayList to JSON and deserializes it as UIWipGrouping items. A null
        /// input gives an empty list.
        /// </summary>
        public static explicit operator WipLimitGroupConfigs(ArrayList arrayList)
        {
            WipLimitGroupConfigs retval = new WipLimitGroupConfigs();

            if (arrayList == null)
                return retval;

            var serializer = new JavaScriptSerializer();

            string jsonified = serializer.Serialize(arrayList);

            var stronglyTypedList = serializer.Deserialize<List<UIWipGrouping>>(jsonified);

            if (stronglyTypedList.Count == 0)
                return retval;

            retval.AddRange(stronglyTypedList);
            return retval;
        }

        /// <summary>
        /// Returns the first grouping whose PivotName equals the key, or null when none matches.
        /// ByPivotRelationToken does the same on a plain list.
        /// </summary>
        public UIWipGrouping this[string key] => this.FirstOrDefault(item => item.PivotName == key);
    }

    public static class UIWipGroupingExtensions {
        public static UIWipGrouping ByPivotRelationToken(this List<UIWipGrouping> uiWipGroupings, string token) {
            return uiWipGroupings.FirstOrDefault(item => item.PivotName == token);
        }
    }
}
