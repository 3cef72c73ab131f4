/*
 * Checks that SubscriptionMatcher, given a story after a Name change and a copy holding the value
 * before it, matches a subscription term against the old value. It also checks that the story
 * keeps only its new value.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using ElviRa.Domain.Eventing;
using ElviRa.Meta;
using Xunit;

namespace ElviRa.Domain.Tests {
	// SubscriptionMatcher filtering the subscriptions of a change to a story's text attribute.
	public class SubscriptionMatcherTests {
		[Fact]
		public void ATermOnATextAttributeMatchesTheValueBeforeTheChange() {
			// The NameChanged event is triggered by Story.Name, so the change is an
			// attribute-changed event the matcher can compare before and after.
			var model = new MetaModel(TimeZoneInfo.Utc);
			model.LoadMeta(new MemoryStream(Encoding.UTF8.GetBytes(@"<?xml version='1.0' encoding='utf-8'?>
<MetaDataSet xmlns='http://resource.example/ElviRa.Meta.MetaDataSet.xsd'>
  <AssetType><Name>Story</Name></AssetType>
  <AssetType><Name>Subscription</Name></AssetType>
  <AssetType><Name>SubscriptionTerm</Name></AssetType>
  <AttributeDefinition><Asset>Story</Asset><Name>Name</Name><AttributeType>Text</AttributeType></AttributeDefinition>
  <AttributeDefinition><Asset>Subscription</Asset><Name>Subscriber</Name><AttributeType>Text</AttributeType></AttributeDefinition>
  <AttributeDefinition><Asset>Subscription</Asset><Name>Name</Name><AttributeType>Text</AttributeType></AttributeDefinition>
  <AttributeDefinition><Asset>SubscriptionTerm</Asset><Name>AttributeToken</Name><AttributeType>Text</AttributeType></AttributeDefinition>
  <AttributeDefinition><Asset>SubscriptionTerm</Asset><Name>Value</Name><AttributeType>Text</AttributeType></AttributeDefinition>
  <AttributeChangedEventDefinition><AssetType>Story</AssetType><Name>NameChanged</Name><Trigger>Name</Trigger></AttributeChangedEventDefinition>
</MetaDataSet>")));
			IMetaModel meta = model;
			IAttributeDefinition name = meta.GetAttributeDefinition("Story.Name");
			// Two assets share the Oid Story:1001: the current state and the state before the
			// change.
			var story = new StandardAsset(Oid.FromToken("Story:1001", meta));
			story.LoadAttribute(name, "New name");
			var before = new StandardAsset(Oid.FromToken("Story:1001", meta));
			before.LoadAttribute(name, "Old name");
			var subscription = new Subscription();
			// The term equals only the old value, so a match shows the before asset was consulted.
			subscription.Terms.Add(new SubscriptionTerm(name, "Old name"));

			// The matcher is given the subscriptions, the current story, its prior state and the
			// event, with null as its second constructor argument.
			var matched = new SubscriptionMatcher(meta, null).GetFiltered(new[] { subscription }, story, before, meta.GetEventDefinition("Story.NameChanged"));

			// The old value is matched without being added to the story's own values.
			Assert.Single(matched);
			// The story still holds only "New name", so matching did not merge the old value into
			// it.
			Assert.Equal(new object[] { "New name" }, story.GetAttributeValues(name).Cast<object>());
		}
	}
}
