/*
 * Downloads a JSON Web Key Set from the given URI the first time GetJWK is read and returns that
 * same parsed set afterwards. Lazy also caches a failed download, so later reads rethrow the same
 * exception.
 */
using System;
using System.Net;
using Microsoft.IdentityModel.Tokens;

namespace ElviRa.Web
{
    public class JsonWebKeySetProvider
    {
        private readonly Lazy<JsonWebKeySet> _jwk;
        private readonly string _jwkUri;

        public JsonWebKeySet GetJWK => _jwk.Value;

        public JsonWebKeySetProvider(string jwkUri)
        {
            _jwkUri = jwkUri;
            _jwk = new Lazy<JsonWebKeySet>(() => FetchKey(_jwkUri));
        }
        
        private static JsonWebKeySet FetchKey(string jwkUri)
        {
            using (var client = new WebClient())
            {
                return new JsonWebKeySet(client.DownloadString(new Uri(jwkUri)));
            }
        }
    }
}
