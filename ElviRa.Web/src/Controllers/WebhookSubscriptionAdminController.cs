/*
 * Assembles the initial client state for the webhook subscription admin page. It loads existing
 * subscriptions through the subscription service and wraps each one for display, keyed by its
 * Guid. It then places localized strings, Web API URLs and one state object in ViewData. The state
 * object holds the enabled asset types sorted by localized name, a blank new-subscription form
 * preset to AssetChanged on the first of them, and per-subscription attribute, status and loading
 * entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;
using ElviRa.Web.Util;
using ElviRa.Web.Webhook;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Controllers
{
	public class WebhookSubscriptionAdminController : IceNineController
	{
		private IWebhookSubscriptionRegistry _registry;
		private readonly ILocalizer _localizer;
		private readonly IUrlResolver _urlResolver;
		private readonly IProvideEnabledWebhookAssetTypes _enabledWebhookAssetTypesProvider;
		private readonly IWebhookSubscriptionService _subscriptionService;

		public WebhookSubscriptionAdminController(IWebhookSubscriptionRegistry registry, ILocalizer localizer, IUrlResolver urlResolver,
			IProvideEnabledWebhookAssetTypes enabledWebhookAssetTypesProvider, IWebhookSubscriptionService subscriptionService)
		{
			_registry = registry;
			_localizer = localizer;
			_urlResolver = urlResolver;
			_enabledWebhookAssetTypesProvider = enabledWebhookAssetTypesProvider;
			_subscriptionService = subscriptionService;
		}

		public ViewResult Admin()
		{
			var memberOid = string.Empty;
			var subscriptions = _subscriptionService.GetWebhooks(memberOid).Subscriptions
				.Select(subscription => new UserFacingWebhookSubscription(subscription))
				.ToDictionary(subscription => subscription.Guid);

			var localizedNamesList = new List<string>
			{
				"API'Documentation",

				"WebhookSubscription'NewWebhook'Title",
				 "WebhookSubscription'Button'Save",
				 "WebhookSubscription'Button'Reset",
				 "WebhookSubscription'Button'AddTrigger",
				 "WebhookSubscription'Button'Delete",
				 "WebhookSubscription'Button'Edit",
				 "WebhookSubscription'Button'Add",
				 "WebhookSubscription'Button'AddWebhook",
				 "WebhookSubscription'Button'Cancel",
				 "WebhookSubscription'Tab'Status",
				 "WebhookSubscription'Tab'Edit",
				 "WebhookSubscription'EmptyState'List'Title", 
				 "WebhookSubscription'EmptyState'List'Message",  
				 "WebhookSubscription'EmptyState'StatusList'Title",
				 "WebhookSubscription'EmptyState'StatusList'Message",

				 "WebhookSubscription'Form'Url",
				 "WebhookSubscription'Form'WebhookId",
				 "WebhookSubscription'Form'WebhookId'Placeholder",
				 "WebhookSubscription'Form'Description",
				 "WebhookSubscription'Form'Description'Placeholder",
				 "WebhookSubscription'Form'AuthorizationHeader",
				 "WebhookSubscription'Form'AuthorizationHeader'Placeholder",
				 "WebhookSubscription'Form'Secret",
				 "WebhookSubscription'Form'Secret'Placeholder",
				 "WebhookSubscription'Form'From",
				 "WebhookSubscription'Form'EventTypes",
				 "WebhookSubscription'Form'TriggerAttributes",
				 "WebhookSubscription'Form'AssetChanged",
				 "WebhookSubscription'Form'AssetCreated",
				 "WebhookSubscription'Form'RequiredField",
				 "WebhookSubscription'Form'NotificationEmails",
				 "WebhookSubscription'Form'NotificationEmails'Placeholder",
				 "WebhookSubscription'Form'InvalidNotificationEmails"
			};

			// Each key maps to its resolved text; a key listed twice would make ToDictionary
			// throw.
			ViewData["Localizations"] = new LocalizationModel { name = "webhookSubscriptionConfig", localizations = localizedNamesList.ToDictionary(k => k, v => _localizer.Resolve(v)) };
			
			ViewData["Urls"] = new Dictionary<string, string>
			{
				{"create", _urlResolver.WebApi("CreateWebhook", null)},
				{"query", _urlResolver.WebApi("GetWebhooks", null)},
				{"statusList", _urlResolver.WebApi("GetWebhookStatus", null)},
			};

			// Asset types are keyed by token, each holding the token and its localized display
			// name; duplicate tokens would throw.
			var localizedAssetTypes = _enabledWebhookAssetTypesProvider.EnabledWebhookAssetTypes
				.Select(assetType => new { internalName = assetType.Token, name = _localizer.Resolve(assetType.DisplayName) })
				.ToDictionary(item => item.internalName);
			// The sort key is the localized name, and only the tokens are kept, giving the order
			// for the drop-down.
			var orderedAssetTypes = localizedAssetTypes.OrderAlphabeticallyBy(assetType => assetType.Value.name).Select(item => item.Key);

			// First throws InvalidOperationException when no asset types are enabled, so the page
			// needs at least one.
			var selectedEventType = orderedAssetTypes.First();

			var attributes = new Dictionary<string, object>
			{ 
				// select first asset type in drop down UI to appear in request dictionary
				{ selectedEventType, new { } }
			};
			
			// make sure that each asset type required by a subscription exists in the request dictionary
			subscriptions.Values.SelectMany(subscription => subscription.EventTypes.Select(eventType => eventType.From)).ForEach(assetType =>
			{
				// Asset types already present, including the preselected one, are skipped. For
				// example, subscriptions from Story and Defect with Defect preselected give the
				// keys Defect and Story, each once.
				if (!attributes.ContainsKey(assetType))
				{
					attributes.Add(assetType, new { });
				}
			});

			// Every subscription starts as not loading with an empty status list; both maps use
			// the same subscription Guids as keys.
			var loadingStatusById = new Dictionary<Guid, bool>();
			var statusesById = new Dictionary<Guid, IEnumerable<object>>();
			subscriptions.ForEach(pair =>
			{
				loadingStatusById.Add(pair.Key, false);
				statusesById.Add(pair.Key, new List<object>());
			});

			// The cast gives the variable a type, since var cannot be initialised with a bare
			// null; the page therefore starts with no subscription selected.
			var selectedSubscriptionId = (string)null;
			
			ViewData["Webhook"] = new
			{
				assetTypes = localizedAssetTypes,
				assetTypeOrder = orderedAssetTypes,
				selectedSubscriptionId = selectedSubscriptionId,
				selectedSubscription = new
				{
					eventTypes = new object[] { new { type = "AssetChanged", from = selectedEventType } },
					id = "", description = "", url = "", authorizationHeader = "", secret = "", notificationEmailAddresses = ""
				},
				subscriptions = subscriptions,
				subscriptionIds = subscriptions.Keys,
				lcName = new { changed = "Asset Changed", created = "Asset Created" },
				selectedAssetAttributes = attributes,
				formMode = new Dictionary<string, bool> { { "url", false } },
				subscriptionStatus = statusesById,
				loadingSubscriptionStatus = loadingStatusById
			};

			return View("Admin", ViewData);
		}

	}
}
