/*
 * Reads the JWK set URI, the expected issuer and the valid audience from the configuration
 * provider by key on every property access, with no caching, and holds the preferred_username
 * claim name as a constant.
 */
using System.Web;
using ElviRa.Utility;

namespace ElviRa.Web
{
    public class JwtConfig: IJwtConfig
    {
        private readonly IProvideConfigurationData _configurationDataProvider;
        public const string GARDEZOJwtPreferredUsername = "preferred_username";

        public JwtConfig(IProvideConfigurationData configurationDataProvider)
        {
            _configurationDataProvider = configurationDataProvider;
        }
        
        public string JwkUri => _configurationDataProvider.GetString("JwkUri");
        
        public string JwtIss => _configurationDataProvider.GetString("JwtIss");

        public string JwtValidAud => _configurationDataProvider.GetString("JwtValidAud");
    }
}
