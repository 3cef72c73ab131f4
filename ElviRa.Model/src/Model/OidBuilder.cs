/*
 * Turns oid tokens into Oid values with the injected name resolver. A blank token gives Oid.Null,
 * and the Try variant also gives Oid.Null when parsing fails.
 */
using ElviRa.Utility.Extensions;

namespace ElviRa.Model {
    public class OidBuilder : IOidBuilder {
        private readonly INameResolver _metadata;

        public OidBuilder(INameResolver metadata) {
            _metadata = metadata;
        }

        public Oid BuildOidWith(string token) {
            return token.IsBlank() ? Oid.Null : Oid.FromToken(token, _metadata);
        }

        public Oid TryBuildOidWith(string token) {
            Oid outputOid;
            return Oid.TryFromToken(token, _metadata, out outputOid) ? outputOid : Oid.Null;
        }
    }
}
