/*
 * Builds the CORS policy from configuration, or returns null when no allowed origins are
 * configured.
 */
using System;
using System.Web.Cors;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Modules {
    public class CorsConfiguration
    {
        public static readonly string CorsAllowedOrigins = "CorsAllowedOrigins";
        public static readonly string CorsPreflightMaxAge = "CorsPreflightMaxAge";
        public static readonly string CorsSupportsCredentials = "CorsSupportsCredentials";

        public CorsPolicy GetCorsPolicy()
        {
            var origins = Configuration.GetString(CorsAllowedOrigins, null);
            if (origins == null)
            {
                return null;
            }

            // Split does no trimming, so "x,y" yields origins x and y, but "x, y" yields x and "
            // y".
            var allowedOrigins = origins.Split(',');
            // Preflight results may be cached for 600 seconds unless configured otherwise, and
            // credentials are allowed by default.
            var maxAge = Configuration.GetInt(CorsPreflightMaxAge, 600);
            var supportsCredentials = Configuration.GetBool(CorsSupportsCredentials, true);

            var policy = new CorsPolicy
            {
                PreflightMaxAge = maxAge,
                SupportsCredentials = supportsCredentials,
                AllowAnyHeader = true,
                AllowAnyMethod = true
            };

            policy.Origins.AddRange(allowedOrigins);

            return policy;
        }
    }
}
