/*
 * Renders the webhook deliveries admin view, with a localization model named
 * "webhookDeliveriesConfig" and a URL dictionary in ViewData.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
	public class WebhookDeliveriesAdminController : IceNineController
	{
		private readonly ILocalizer _localizer;
		private readonly IUrlResolver _urlResolver;

		public WebhookDeliveriesAdminController(ILocalizer localizer, IUrlResolver urlResolver)
		{
			_localizer = localizer;
			_urlResolver = urlResolver;
		}
		
		public ViewResult Admin()
		{
			var localizedNamesList = new List<string>();

			// Each key in the list maps to its resolved text, so adding a key to the list is
			// enough to pass it to the view; as written, both the list and the URL dictionary are
			// empty.
			ViewData["Localizations"] = new LocalizationModel { name = "webhookDeliveriesConfig", localizations = localizedNamesList.ToDictionary(k => k, v => _localizer.Resolve(v)) };

			ViewData["Urls"] = new Dictionary<string, string> {};

			return View("Admin", ViewData);
		}
	}
}
