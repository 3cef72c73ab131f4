/*
 * Exposes the module's SAML endpoints, which serve metadata, take in assertions and handle both
 * legs of single logout, and hands the protocol work to SamlService. The controller implements
 * IDontRequireAuthorization. Every action reads its Saml2Configuration from HttpContext.Items, so
 * that entry has to be set earlier in the request.
 */
using ITfoxtec.Identity.Saml2;
using System.Net;
using System.Web.Mvc;
using ElviRa.Web.Framework;
using ElviRa.Infrastructure;
using ElviRa.Module.FederatedAuth;

namespace ElviRa.Module.SamlAuth
{
	[TrySkipIisCustomErrors]
	[ValidateInput(false)]
	[NoCache]
	public class SamlAuthController : Controller, IDontRequireAuthorization
	{
		/// <summary>
		/// Yields null when the item is absent; a new SamlService is created on each access, so no
		/// state carries over between calls.
		/// </summary>
		private ITfoxtec.Identity.Saml2.Saml2Configuration _samlConfig => (ITfoxtec.Identity.Saml2.Saml2Configuration)HttpContext.Items[SamlConfig.RequestConfigItem];
		private SamlService _ssoService => new SamlService(_samlConfig);

		[HttpPost]
		public RedirectToRouteResult LoggedOut()
		{
			// This throws AuthenticationException unless the provider reports success, so the
			// session is deleted only after a confirmed logout.
			_ssoService.LoggedOut(Request);
			return RedirectToAction(nameof(FinalizeLogout));
		}

		[HttpGet]
		public RedirectResult FinalizeLogout()
		{
			// delete the JALVERIA cookie created in the default authentication process
			ModuleHelper.DeleteUserSession();

			// redirect user back to normal app
			return Redirect(ModuleConfig.FederatedLogoutRedirectUrl);
		}

		public ContentResult MetaData()
		{
			var metaData = new MetaData();
			var metaString = metaData.getMeta(_samlConfig, Url).ToXml();
			return Content(metaString, "text/xml");
		}

		[HttpPost]
		public RedirectResult Assertion()
		{
			var httpRedirectUrl = _ssoService.ProcessAssertionRequest(Request);
			return Redirect(httpRedirectUrl);
		}

		[HttpGet]
		public ActionResult LogOut()
		{
			Saml2PostBinding postBinding = _ssoService.Logout();

			// The binding's post content is an HTML page that sends the logout request to the
			// identity provider.
			return Content(postBinding.PostContent, "text/html");
		}

		[HttpPost]
		[ActionName("LogOut")]
		public ActionResult LogOutPost()
		{
			return Content("LogOut Post should target IDP. Ensure that the SSO configuration provides SingleLogoutService => Location").WithHttpStatusCode(HttpStatusCode.BadRequest);
		}
	}
}
