/*
 * Saves one webhook event through a store that records the SQL it is given. The test then checks
 * that the first recorded script names the RecipientUrl column and carries the event's URL as an
 * N-prefixed string literal.
 */
using System;
using ElviRa.Domain.Tests;
using ElviRa.Web.Webhook;
using Xunit;

namespace ElviRa.Web.Tests {
	/// <summary>The webhook event table: what SaveEvents writes is what the catch-up reads.</summary>
	public class WebhookEventRegistryTests {
		[Fact]
		public void SavedEventKeepsTheUrlTheCatchUpByUrlReads() {
			var store = new SqlCapturingStore();
			new WebhookEventRegistry(store).SaveEvents(new[] {
				new WebhookEvent { SubscriptionGuid = Guid.NewGuid(), Url = "https://hooks.example/a", SequenceId = 7, TimeStamp = new DateTime(2024, 1, 2) }
			});
			Assert.Contains("[RecipientUrl]", store.Scripts[0]);
			Assert.Contains("N'https://hooks.example/a'", store.Scripts[0]);
		}
	}
}
