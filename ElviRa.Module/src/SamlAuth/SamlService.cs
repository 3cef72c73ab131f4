/*
 * Runs the SAML 2.0 exchanges for one Saml2Configuration: it sends login and logout requests and
 * checks logout and login responses. Login stores the caller's return URL in the relay state.
 * ProcessAssertionRequest reads that URL back after creating the session and accepts it only if it
 * resolves to the web root's scheme and host.
 */
using System;
using System.Web;
using System.Security.Claims;
using System.Collections.Generic;
using System.Security.Authentication;

using ITfoxtec.Identity.Saml2;
using ITfoxtec.Identity.Saml2.Schemas;

using ElviRa.Module.FederatedAuth;

namespace ElviRa.Module.SamlAuth
{
	public class SamlService
	{
		private const string _relayStateReturnUrl = "ReturnUrl";
		private readonly Saml2Configuration _config;

		public SamlService(Saml2Configuration saml2Config)
		{
			_config = saml2Config;
		}

		public string Login(string returnUrl = null)
		{
			var binding = new Saml2RedirectBinding();
			// Without a return URL the user comes back to the web root.
			binding.SetRelayStateQuery(new Dictionary<string, string> { { _relayStateReturnUrl, returnUrl ?? ModuleConfig.WebRoot } });
			return binding.Bind(new Saml2AuthnRequest(_config)).RedirectLocation.OriginalString;
		}

		public Saml2PostBinding Logout()
		{
			var binding = new Saml2PostBinding();
			// The logout request is built from the principal of the current thread, so it has to
			// run within the signed-in user's request.
			var logoutRequest = new Saml2LogoutRequest(_config, ClaimsPrincipal.Current);
			return binding.Bind(logoutRequest);
		}

		public void LoggedOut(HttpRequestBase request)
		{
			var binding = new Saml2PostBinding();
			var logoutResponse = new Saml2LogoutResponse(_config);
			binding.Unbind(request.toITfoxtecHttp(), logoutResponse);
			if (logoutResponse.Status != Saml2StatusCodes.Success)
			{
				throw new AuthenticationException("Failed to logout of provider " + logoutResponse.Status.ToString());
			}
		}

		public string ProcessAssertionRequest(HttpRequestBase request)
		{
			var binding = new Saml2PostBinding();
			var samlResponse = new Saml2AuthnResponse(_config);
			var requestExtended = request.toITfoxtecHttp();
			binding.ReadSamlResponse(requestExtended, samlResponse);
			// The status is checked after reading and before Unbind, so an error status from the
			// provider turns into an AuthenticationException that names it.
			if (samlResponse.Status != Saml2StatusCodes.Success)
			{
				throw new AuthenticationException($"SAML Response status: {samlResponse.Status}");
			}

			// inline unbind
			binding.Unbind(requestExtended, samlResponse);

			var claimsAuthenticationManager = new DefaultClaimsAuthenticationManager();
			// The session holds the claims as rebuilt by DefaultClaimsAuthenticationManager.
			samlResponse.CreateSession(null, false, false, claimsAuthenticationManager);

			var relayStates = binding.GetRelayStateQuery();
			return relayStates.ContainsKey(_relayStateReturnUrl) ? GetLocalReturnUrl(relayStates[_relayStateReturnUrl]) : ModuleConfig.WebRoot;

		}

		private static string GetLocalReturnUrl(string returnUrl)
		{
			if (string.IsNullOrEmpty(returnUrl))
			{
				return ModuleConfig.WebRoot;
			}

			var webRoot = new Uri(ModuleConfig.WebRoot);
			Uri target;
			// A relative path such as /reports resolves onto the web root's host and is returned
			// unchanged; an absolute URL on another host or scheme fails the comparison and falls
			// back to the web root.
			if (Uri.TryCreate(webRoot, returnUrl, out target)
				&& Uri.Compare(target, webRoot, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0)
			{
				return returnUrl;
			}

			return ModuleConfig.WebRoot;
		}
	}
}
