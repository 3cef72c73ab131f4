/*
 * True when any concrete asset type under the "List" asset type has IsCanned set to false.
 * MetaModel must be injected before Evaluate runs.
 */
using System.Collections.Generic;
using ElviRa.Meta;
using ElviRa.Web.Injection;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class HasCustomListTypesPredicateController : IPredicateController, INeedMetaModel
    {
        private IMetaModel _metaModel;

        public bool Evaluate()
        {
            IAssetType list = _metaModel.GetAssetType("List");

            // Returns at the first non-canned type. If List has no concrete types, the loop is
            // skipped and the result is false.
            foreach (IAssetType type in list.ConcreteAssetTypes)
            {
                if (!type.IsCanned)
                {
                    return true;
                }
            }

            return false;
        }

        public IMetaModel MetaModel
        {
            set { _metaModel = value; }
        }
    }
}
