/*
 * Rebuilds an authenticated SAML principal so that its name comes from the configured identity
 * claim and its roles from the standard role claim type, while unauthenticated principals pass
 * through unchanged.
 */
using System.Security.Claims;

namespace ElviRa.Module.SamlAuth
{
	public class DefaultClaimsAuthenticationManager : ClaimsAuthenticationManager
	{
		public override ClaimsPrincipal Authenticate(string resourceName, ClaimsPrincipal incomingPrincipal)
		{
			if (!incomingPrincipal.Identity.IsAuthenticated)
			{
				return incomingPrincipal;
			}

			return CreateClaimsPrincipal(incomingPrincipal);
		}

		private ClaimsPrincipal CreateClaimsPrincipal(ClaimsPrincipal incomingPrincipal)
		{
			var claims = new System.Collections.Generic.List<Claim>();
			claims.AddRange(incomingPrincipal.Claims);

			// Every incoming claim is copied into a fresh identity that keeps the incoming
			// authentication type and bootstrap context; the cast throws if the incoming identity
			// isn't a ClaimsIdentity.
			var claimsPrincipal = new ClaimsPrincipal(new ClaimsIdentity(
				claims,
				incomingPrincipal.Identity.AuthenticationType,
				SamlConfig.IdentityClaim,
				ClaimTypes.Role)
			{
				BootstrapContext = ((ClaimsIdentity)incomingPrincipal.Identity).BootstrapContext
			});

			return claimsPrincipal;
		}
	}
}
