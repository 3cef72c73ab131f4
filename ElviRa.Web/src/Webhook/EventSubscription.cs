/*
 * EventSubscription holds a single webhook target: its event type, URL, authorization header,
 * webhook id and secret. WebhookSubscriptionLoader hands Snapshot a loader that copies every
 * global "WebhookSubscription" entry from the config repository into a dictionary, exposed through
 * IAmCachable name lookup and key listing.
 */
using System;
using System.Collections.Generic;
using ElviRa.DocumentStorage;
using ElviRa.Threadsafe;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Webhook
{
	public class EventSubscription
	{
		public string Id { get; set; }
		public EventType eventType { get; set; }
		public string Url { get; set; }
		public string AuthorizationHeader { get; set; }
		public string WebhookId { get; set; }
		public string Secret { get; set; }
	}

	public class WebhookSubscriptionLoader : Snapshot<IAmCachable>
	{
		private static readonly String TYPE = "WebhookSubscription";

		public WebhookSubscriptionLoader(IConfigRepository configRepository)
			: base(() => Load(configRepository)) { }

		public static IAmCachable Load(IConfigRepository configRepository)
		{
			var data = new SubscriptionData();

			configRepository.RetrieveGlobal<WebhookSubscription>(TYPE).ForEach(keyValuePair =>
			{
				// Dictionary.Add throws ArgumentException if the repository yields the same key
				// twice.
				data.Add(keyValuePair.Key, keyValuePair.Value);
			});

			return data;
		}

		private class SubscriptionData : Dictionary<string, WebhookSubscription>, IAmCachable
		{
			/// <summary>
			/// An unknown name returns the default value instead of throwing, because the result of
			/// TryGetValue is ignored.
			/// </summary>
			WebhookSubscription IAmCachable.this[string name]
			{
				get
				{
					WebhookSubscription value;
					TryGetValue(name, out value);
					return value;
				}
			}

			IEnumerable<string> IAmCachable.All { get { return Keys; } }
		}
	}

}
