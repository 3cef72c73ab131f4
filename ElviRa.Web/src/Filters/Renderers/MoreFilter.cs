/*
 * Renders a filter as a list of checkboxes, one per asset plus a None entry, under a header
 * holding the label. The resolver's current value is turned into oids to decide which boxes are
 * checked. Each checkbox carries the resolver's name and its oid token as data attributes for the
 * client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using ElviRa.Web.Controls;
using ElviRa.Web.Helpers;

namespace ElviRa.Web.Filters.Renderers {
    public class MoreFilter : BaseRenderer {
        /// <summary>
        /// Static, so one id sequence is shared by all instances and every filter draws from it.
        /// </summary>
        private static readonly Unique _uniqueid = new Unique("MF_", 'a', 'z');
        
        public MoreFilter(IFilterMeta filterMeta, Configuration configuration) : base(filterMeta, configuration) { }

        public virtual AssetList Assets {
            get { return RetrieveAssetList(); }
        }
        
        public override IFilterControl CreateControl(IFilterResolver resolver, IScriptSite scriptsite, string changecode) {
            var header = new V1Div("header") {Label};
            var moreFilterItem = new V1Div("more-filter-item") {header};
            // Assets calls RetrieveAssetList on each read, and here it is read once per control.
            foreach (var item in GetItems(Assets, GetCurrentItems(resolver), resolver.Name, scriptsite)) {
                moreFilterItem.AddControl(item);
            }
            return new FilterControl {Label = new V1Container(), Input = moreFilterItem};
        }

        static Oid[] GetCurrentItems(IFilterValueLoader loader) {
            return (Oid[])Helper.Coerce(
                                        Helper.CoerceType.OidCollection,
                                        null,
                                        Helper.Convert(loader.LoadValue())
                       );
                                
        }
        
        /// <summary>
        /// An empty list yields only the no-values message, with no None entry. Otherwise None,
        /// tied to Oid.Null, comes first.
        /// </summary>
        static IEnumerable<IRenderable> GetItems(AssetList list, Oid[] currentItems, string key, IScriptSite scriptsite) {
            if (!list.Any()) {
                yield return new V1Div("no-values") {HttpUtility.HtmlEncode(Global.Loc.Resolve("MoreFilter'NoValues"))};
            } else {
                yield return GetItem(Oid.Null, Global.Loc.Resolve("RowName'None"), currentItems, key, scriptsite);
                foreach (Asset asset in list) {
                    yield return GetItem(asset.Oid, AssetDisplayNameHelper.GetValue(asset), currentItems, key, scriptsite);
                }
            }
        }

        static IRenderable GetItem(Oid oid, string name, Oid[] currentItems, string key, IScriptSite scriptsite) {
            bool isChecked = (Array.IndexOf(currentItems, oid) >= 0);
            string itemId = _uniqueid.Next();
            // Names are HTML-encoded before display, and the label's For ties it to the checkbox
            // id so clicking the text toggles the box.
            var label = new V1Label {For = itemId, Text = HttpUtility.HtmlEncode(name)};
            var checkbox = new V1CheckBox(scriptsite) {Checked = isChecked};
            checkbox.Attributes.Add("data-v1-key", key);
            checkbox.Attributes.Add("data-v1-token", oid.Token);
            checkbox.ID = itemId;
            return new V1Div("item") {checkbox, label};
        }
    }
}
