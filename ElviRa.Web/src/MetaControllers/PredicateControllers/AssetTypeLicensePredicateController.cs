/*
 * Decides whether the asset type named by the predicate's token is visible to the current
 * visibility manager. Entity, VisibilityManager and MetaModel are each assigned through their
 * setters before Evaluate runs.
 */
using ElviRa.EntityStorage;
using ElviRa.Meta;
using ElviRa.Web.Injection;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class AssetTypeLicensePredicateController : IPredicateController, INeedEntity, INeedVisibilityManager, INeedMetaModel
    {
        private AssetTypeLicensePredicate _predicateEntity;
        private IVisibilityManager _VisibilityManager;
        private IMetaModel _metaModel;

        public IEntity Entity
        {
            set { _predicateEntity = (AssetTypeLicensePredicate) value; }
        }

        public IVisibilityManager VisibilityManager
        {
            set { _VisibilityManager = value; }
        }

        public IMetaModel MetaModel
        {
            set { _metaModel = value; }
        }

        public bool Evaluate()
        {
            // Resolves the token to an IAssetType through the meta model, then asks the visibility
            // manager about that type.
            return _VisibilityManager.IsVisible(_metaModel.GetAssetType(_predicateEntity.AssetTypeToken));
        }
    }
}
