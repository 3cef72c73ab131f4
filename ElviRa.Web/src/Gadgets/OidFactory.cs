/*
 * Factory that parses an oid token string into an Oid, resolving its asset type through the
 * injected meta model.
 */
using ElviRa.Web.Gadgets.Processors;

namespace ElviRa.Web.Gadgets {
    public class OidFactory : IFactory<string, Oid>
    {
        private readonly Meta.IMetaModel _metaModel;

        public OidFactory(Meta.IMetaModel metaModel)
        {
            _metaModel = metaModel;
        }

        public Oid CreateFor(string oidString)
        {
            return Oid.FromToken(oidString, _metaModel);
        }
    }
}
