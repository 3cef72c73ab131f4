/*
 * Saves each changed filter value through the resolver registered under its name in the global
 * filter meta.
 */
using System.Collections;
using ElviRa.Web.Filters;


namespace ElviRa.Web.Gadgets.Processors {
    [FilterMetaContext("FilterMetaContext")]
    public class FilterProcessor : ParameterConsumerProcessor {
        protected override string PropertyName { get { return "Filter"; } }

        protected override void InternalProcess(IDictionary parms, object obj) {
            IFilterMeta meta = Global.FilterMeta;
            IDictionary changed = (IDictionary) obj;
            foreach(DictionaryEntry entry in changed) {
                meta.GetResolver((string) entry.Key).SaveValue((string) entry.Value);
                // The flag is set only when at least one entry exists, so an empty dictionary
                // leaves "FiltersChanged" untouched.
                parms["FiltersChanged"] = true;
            }
        }
    }
}
