/*
 * Builds notification text for an event occurrence by handing the work to a message reformatter,
 * and reports which attributes a message template needs. The long and short variants differ only
 * in which template of the event definition they pass on. GetMessage gives the reformatter the
 * asset after the change plus a lambda that adds extra variables to a bag. The subscription name
 * is added every time. For attribute events, the relevant attribute's value is added too: a
 * comma-joined list of added or removed entries for multivalue attributes, or the current value
 * (and the previous one when a prior asset exists) for single values.
 */
using System.Collections;
using System.Collections.Generic;
using ElviRa.Domain.Eventing;
using ElviRa.Domain.Operations;
using ElviRa.Eventing;
using ElviRa.Meta;
using ElviRa.Web.Models;
using Subscription = ElviRa.Domain.Eventing.Subscription;

namespace ElviRa.Web.Eventing
{
    public class EventOccurrenceDescriber : IEventOccurrenceDescriber
    {
        private readonly IMetaModel _meta;
        private readonly IMessageReformatter _messageReformatter;

        public EventOccurrenceDescriber(IMetaModel meta, IMessageReformatter messageFormatter)
        {
            _meta = meta;
            _messageReformatter = messageFormatter;
        }

        public AttributeSelection GetLongNeeds(IEventDefinition eventDefinition)
        {
            return GetNeeds(eventDefinition.AssetType, eventDefinition.LongMessage);
        }

        public AttributeSelection GetShortNeeds(IEventDefinition eventDefinition)
        {
            return GetNeeds(eventDefinition.AssetType, eventDefinition.ShortMessage);
        }

        /// <summary>
        /// GetMessage takes the after asset ahead of the before asset, so the arguments are
        /// reordered here to match that signature.
        /// </summary>
        public string GetTheLongOfIt(Asset before, Asset after, IEventDefinition eventDefinition, Subscription subscription)
        {
            return GetMessage(eventDefinition, after, before, eventDefinition.LongMessage, subscription);
        }

        public string GetTheShortOfIt(Asset before, Asset after, IEventDefinition eventDefinition,
                                      Subscription subscription)
        {
            return GetMessage(eventDefinition, after, before, eventDefinition.ShortMessage, subscription);
        }

        private AttributeSelection GetNeeds(IAssetType assetType, string message)
        {
            return _messageReformatter.GetNeeds(assetType, message);
        }

        private string GetMessage(IEventDefinition eventDefinition, Asset after, Asset before, string message, Subscription subscription)
        {
            // The reformatter supplies the bag. The keys this lambda adds (Subscription.Name,
            // RelevantAttribute, PreviousRelevantAttribute) are the extra variables passed along
            // with the after asset.
            return _messageReformatter.GetMessage(after, message, bag =>
                {
                    bag.Add("Subscription.Name", subscription.Name);
                    if (eventDefinition is IAttributeEventDefinition)
                    {
                        var attributeEventDefinition = (IAttributeEventDefinition)eventDefinition;
                        var changed = attributeEventDefinition.RelevantAttribute;
                        // A multivalue attribute yields a single RelevantAttribute entry, the diff
                        // string. A single-value attribute yields the new value and, when a prior
                        // asset exists, the old value as well.
                        if (changed.IsMultivalue)
                        {
                            bag.Add("RelevantAttribute", AddMultivalueVariables(before, after, eventDefinition, changed));
                        }
                        else
                        {
                            bag.Add("RelevantAttribute", AddSingleValueVariables(after, eventDefinition, changed));
                            // With no prior asset, PreviousRelevantAttribute is left out of the
                            // bag entirely rather than added with a null value.
                            if (before != null)
                                bag.Add("PreviousRelevantAttribute", AddSingleValueVariables(before, eventDefinition, changed));
                        }
                    }
                });
        }

        /// <summary>
        /// Reads the value to show for a single-value attribute from one asset, and throws unless
        /// the event type is AttributeChanged. For a relation whose related asset type is known, it
        /// reads the related asset's name attribute instead of the relation itself, so the message
        /// carries a name.
        /// </summary>
        private object AddSingleValueVariables(Asset asset, IEventDefinition eventDefinition, IAttributeDefinition changed)
        {
            if (eventDefinition.Type != EventDefinitionType.AttributeChanged)
                throw new System.InvalidOperationException("Can only do this when an Attribute Changed");

            // Example: for a relation token Story.Owner whose related type has a name attribute
            // called Name, the attribute read becomes Story.Owner.Name.
            var definition = changed.AttributeType == AttributeType.Relation && changed.RelatedAssetType != null
                                 ? GetRelatedDisplayName(changed)
                                 : changed;

            var attribute = asset.GetAttribute(definition);
            // An attribute missing from the asset throws here instead of passing a null into the
            // message.
            if (attribute == null)
                throw new System.InvalidOperationException(string.Format("Asset {0} does not contain attribute \"{1}\"", asset, definition));

            return attribute.Value;
        }

        /// <summary>
        /// Unlike the single-value path, this always maps through the related asset's name
        /// attribute. The changed names are joined with a comma and a space, so [A, B] gives "A, B"
        /// and an empty diff gives an empty string.
        /// </summary>
        private string AddMultivalueVariables(Asset before, Asset after, IEventDefinition eventDefinition, IAttributeDefinition changed)
        {
            var definition = GetRelatedDisplayName(changed);
            var diff = GetMultiValueDiff(eventDefinition.Type, before, after, definition);
            return string.Join(", ", diff.ToArray());
        }

        private IAttributeDefinition GetRelatedDisplayName(IAttributeDefinition changed)
        {
            // The token is the relation's token, a dot, and the related type's name attribute
            // name; the meta model resolves it to a definition.
            var token = changed.Token + "." + changed.RelatedAssetType.NameAttribute.Name;
            return _meta.GetAttributeDefinition(token);
        }

        /// <summary>
        /// Returns, as strings and in post's order, the values of post that are not in pre. Which
        /// asset supplies pre and which supplies post depends on the event type.
        /// </summary>
        private static List<string> GetMultiValueDiff(EventDefinitionType eventDefinitionType, Asset before, Asset after, IAttributeDefinition changed)
        {
            IList pre, post;
 
            var afterAttrib = after.GetAttribute(changed);
            if (afterAttrib == null)
                throw new System.InvalidOperationException(string.Format("Asset {0} does not contain attribute \"{1}\"", after, changed));

            if (before == null)
            { // It's new, so all the values get shown in the post - pre gleening below 
                pre = new List<object>(); /* empty list */ 
                post = afterAttrib.Values;
            }
            else
            {
                var beforeAttrib = before.GetAttribute(changed);
                if (beforeAttrib == null)
                    throw new System.InvalidOperationException(string.Format("Asset {0} does not contain attribute \"{1}\"", before, changed));

                // For AttributeAdded, post is the after values, so the diff lists what was added:
                // before [A] and after [A, B] give [B].
                if (eventDefinitionType == EventDefinitionType.AttributeAdded)
                {
                    pre = beforeAttrib.Values;
                    post = afterAttrib.Values;
                }
                else if (eventDefinitionType == EventDefinitionType.AttributeRemoved)
                {
                    // For AttributeRemoved the roles swap, so the diff lists what disappeared:
                    // before [A, B] and after [A] give [B].
                    pre = afterAttrib.Values;
                    post = beforeAttrib.Values;
                }
                else
                    throw new System.InvalidOperationException("This method only supports Attribute Added and Removed");
            }

            var diff = new List<string>();
            // Contains uses the list's own equality check. A value repeated in post and absent
            // from pre is added once per occurrence.
            foreach (var added in post)
            {
                if (!pre.Contains(added))
                    diff.Add(added.ToString());
            }
            return diff;
        }
    }
}
