/*
 * Runs the inherited asset-save flow under the "SaveEnvironment" property name, taking its
 * services and metamodel through the constructor.
 */
namespace ElviRa.Web.Gadgets.Processors {

    using Meta;
    using Services;
    public class SaveEnvironmentProcessor : SaveAssetsProcessor {
        private readonly IServices _services;
        private readonly ElviRa.Meta.IMetaModel _metaModel;
        public SaveEnvironmentProcessor(IServices services, ElviRa.Meta.IMetaModel metaModel) {
            _services = services;
            _metaModel = metaModel;
        }

        protected override string PropertyName {
            get {
                return "SaveEnvironment";
            }
        }
    }
}
