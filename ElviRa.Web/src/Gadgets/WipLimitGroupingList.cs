/*
 * A list of WipLimitGrouping with an explicit cast from an untyped ArrayList. PrepareGroups
 * returns its result as this type.
 */
using System.Collections;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace ElviRa.Web.Gadgets {
    [System.Serializable]
    public class WipLimitGroupingList : List<WipLimitGrouping> {
        public WipLimitGroupingList(IEnumerable<WipLimitGrouping> list) : base(list) {
        }

        public WipLimitGroupingList() {
        }

        /// <summary>
        /// Round-trips the ArrayList through JSON to get typed groupings. A null input or a null
        /// deserialization result gives an empty list.
        /// </summary>
        public static explicit operator WipLimitGroupingList(ArrayList arrayList)
        {
            WipLimitGroupingList retval = new WipLimitGroupingList();

            if (arrayList == null)
                return retval;

            var serializer = new JavaScriptSerializer();

            string jsonified = serializer.Serialize(arrayList);

            var stronglyTypedList = serializer.Deserialize<List<WipLimitGrouping>>(jsonified);

            if (stronglyTypedList == null)
                return retval;

            retval.AddRange(stronglyTypedList);

            return retval;
        }
    }
}
