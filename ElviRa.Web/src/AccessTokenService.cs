/*
 * Issues random bearer tokens, finds them in Authorization header values and maps them to a user
 * name through the grant service, which holds the grants and their revoked state. Every public
 * method first checks the application-grants toggle. ExtractToken returns null when the toggle is
 * off, while GetUserName and GenerateToken throw SecurityException. GenerateToken only builds the
 * string, and storing it as a grant is left to the caller.
 */
using System;
using System.Text.RegularExpressions;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Utility;

namespace ElviRa.Web
{
    /// <summary>
    /// Handles token generation, parsing and verification. Requires external grant repository implementation,
    /// and verification logic if grants go beyond a long random string (for example introducing expiration).
    /// </summary>
    public class AccessTokenService
    {
        readonly IGrantService _grantService;
        const int TOKEN_ENTROPY_BITS = 160;
        /// <summary>
        /// 160 bits give 20 bytes, which Base64 encodes as 28 characters, so a token is 30
        /// characters including the "1." prefix.
        /// </summary>
        const int TOKEN_ENTROPY_BYTES = TOKEN_ENTROPY_BITS / 8;
        const string TOKEN_VERSION = "1.";
        readonly FeatureToggles _features;
        
        public AccessTokenService(IGrantService grantService, FeatureToggles features)
        {
            _grantService = grantService;
            _features = features;
        }

        private void CheckTokensEnabled()
        {
            if(!_features.AreApplicationGrantsEnabled)
                throw new SecurityException("Violation'Authentication'AccessTokensDisabled");
        }

        public string GetUserName(string token)
        {
            CheckTokensEnabled();

            var grant = _grantService.GetGrantByToken(token);

            if (grant == null || grant.IsRevoked)
                throw new SecurityException("Violation'Authentication'InvalidAccessToken");
            
            return grant.Username;
        }

        /// <summary>
        /// Matches "bearer" in any case after a word boundary, then captures "1." and everything up
        /// to the next semicolon, comma or whitespace; for "Bearer 1.ab+/=, x" the capture is
        /// "1.ab+/=".
        /// </summary>
        static readonly Regex _bearerRx = new Regex(@"\bbearer\s+(1\.[^;,\s]*)", 
            RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);

        public string ExtractToken(string authorizationValue)
        {
            if (!_features.AreApplicationGrantsEnabled || authorizationValue == null)
                return null;

            var match = _bearerRx.Match(authorizationValue);
            
            if (!match.Success)
                return null;
            
            return match.Groups[1].Captures[0].Value;
        }

        public string GenerateToken()
        {
            CheckTokensEnabled();

            // Create a sufficiently long random string to serve as the token value

            var data = new byte[TOKEN_ENTROPY_BYTES];

            V1Random.GetCryptoBytes(data);

            return TOKEN_VERSION + Convert.ToBase64String(data);
        }
    }
}
