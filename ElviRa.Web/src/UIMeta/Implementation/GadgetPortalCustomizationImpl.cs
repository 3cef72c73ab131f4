/*
 * Entity for GadgetPortalCustomization whose only data is Selection, a ValueVector of strings
 * created once in the constructor from the repository. The property returns that same instance,
 * and Selection has no back-link to any other entity.
 */
namespace ElviRa.Web.UIMeta.Implementation {
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;
    using ElviRa.Web;
    using ElviRa.Web.Util;

    [ImplementsEntityAttribute(typeof(GadgetPortalCustomization))]
    sealed class GadgetPortalCustomizationImpl : EntityImpl<GadgetPortalCustomization>, GadgetPortalCustomization {
        ElviRa.EntityStorage.Impl.ValueVector<string> _Selection;
        public GadgetPortalCustomizationImpl(string id, IEntityRepository repository) : base(id, repository) {
            _Selection = new ValueVector<string>(repository);
        }
        public Vector<string> Selection {
            get {
                return _Selection;
            }
        }
    }
}
