/*
 * Builds dropdown items from the cached asset list, keeping one asset for each distinct value of
 * the given attribute. The value's text is the key and the asset's oid token is the item value.
 */
using System.Linq;
using System.Web.UI.WebControls;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Filters.Renderers
{
    public class DedupedDropDown : BasicDropDown
    {
        readonly string _distinctOnAttribute;
        
        public DedupedDropDown(IFilterMeta meta, Configuration configuration, string distinctOnAttribute) : base(meta, configuration)
        {
            _distinctOnAttribute = distinctOnAttribute;
            var items = RetrieveCachedAssetList().DistinctOn(asset => asset.GetAttributeValue(_distinctOnAttribute))
                .ToDictionary(s => s.GetAttributeValue(_distinctOnAttribute).ToString(), s => s.Oid.Token);
            foreach (var item in items)
            {
                Items.Add(item);
            }
        }
    }
}
