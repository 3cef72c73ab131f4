/*
 * Reacts to data-change events by finding the subscriptions a change may concern. It loads the
 * changed asset as it is now and as it was before, then narrows the subscriptions by their terms.
 * For each subscription that remains, it runs both the message sender and the event publisher. The
 * abstract base does this work in the private OnDataChanged. Subclasses only decide how an event
 * reaches it: the legacy listener runs it inline, the background one posts it to its own thread,
 * and the no-op one drops it. Exceptions are caught and logged instead of propagating.
 */
using System;
using System.Collections.Generic;
using ElviRa.Eventing;
using ElviRa.Utility.Threadsafe;
using ElviRa.Data;
using ElviRa.Meta;

namespace ElviRa.Domain.Eventing
{
    public abstract class SubscriptionListener : IDisposable
    {
        private readonly SubscriptionMatcher _subscriptionMatcher;
        private readonly IMetaModel _meta;
        private readonly IDataStore _data;
        private readonly IExceptionLogger _logger;
        private readonly PublishEventProcessor _publishEvent;
        private readonly SendMessageEventProcessor _messageSender;

        public SubscriptionListener(SubscriptionMatcher subscriptionMatcher, IMetaModel meta, IDataStore data,
                                    IExceptionLogger logger, SendMessageEventProcessor messageSender, PublishEventProcessor publishEvent)
        {
            _subscriptionMatcher = subscriptionMatcher;
            _meta = meta;
            _data = data;
            _logger = logger;
            _messageSender = messageSender;
            _publishEvent = publishEvent;
        }

        public abstract void OnDataChanged(DataChangedEventArgs args);

        /// <summary>
        /// Shared entry point for subclasses. An exception from anywhere in the pipeline is logged
        /// without an asset, since none may have been loaded yet.
        /// </summary>
        protected void TryOnDataChanged(EventEntry entry)
        {
            try
            {
                OnDataChanged(entry);
            }
            catch (Exception ex)
            {
                _logger.Log(new EventProcessingException(entry, null, ex));
            }
        }

        private void OnDataChanged(EventEntry entry)
        {
            // Candidate subscriptions before their terms are checked; when there are none, no
            // query runs at all.
            var unfiltered = _subscriptionMatcher.GetUnfiltered(entry);
            if (unfiltered.Count == 0) return;
            IEventDefinition eventDefinition = entry.EventDefinition;
            Oid instigator = entry.Instigator;
            Oid assetOid = entry.AssetOid;

            // For attribute events the changed attribute is also selected, so it is present in
            // both the current and the previous state.
            IAttributeDefinition relevantAttribute = null;
            if (eventDefinition is IAttributeEventDefinition) {
                relevantAttribute = ((IAttributeEventDefinition)eventDefinition).RelevantAttribute;
            }

            // The describer's needs plus name and Number, which PublishEventProcessor reads from
            // the current asset.
            AttributeSelection neededAttributes = new AttributeSelection();
            neededAttributes.Add(_messageSender.GetNeededAttributes(eventDefinition));
            EnsureCoreNeeds(assetOid.AssetType, neededAttributes);

            // When the select returns no rows the event is dropped without logging.
            Asset current = GetAsset(assetOid, instigator, relevantAttribute, unfiltered, neededAttributes);
            if (current == null) return;
            Asset previous = null;
            // A created asset has no earlier state, so previous stays null. Otherwise the asset is
            // read as of the previous audit, selecting only the relevant attribute and its related
            // name, with no needs and no term attributes.
            if (eventDefinition.Type != EventDefinitionType.AssetCreated) {
                previous = GetAsset(assetOid.AsOf(entry.PreviousAudit), instigator, relevantAttribute,
                    new Subscription[0], new AttributeSelection());
            }
            // Terms are checked against the loaded states here, which is why GetAsset selected
            // every term attribute of the unfiltered subscriptions for the current state.
            var filtered = _subscriptionMatcher.GetFiltered(unfiltered, current, previous, eventDefinition);

            // One services object, acting as the instigator, is shared by every subscription of
            // this event.
            ServicesServices svc = new ServicesServices(_meta, _data, null, instigator);
            // Each processor has its own try, so a failed message still lets the publish run, and
            // one failing subscription does not stop the next.
            foreach (var subscription in filtered) {
                try {
                    _messageSender.Process(eventDefinition, current, previous, subscription, svc);
                } catch(Exception e) {
                    _logger.Log(new EventProcessingException(entry, current, e));
                }
                try {
                    _publishEvent.Process(eventDefinition, current, previous, subscription, svc);
                } catch(Exception e) {
                    _logger.Log(new EventProcessingException(entry, current, e));
                }
            }
        }

        /// <summary>
        /// Adds the type's name attribute and its Number attribute, resolved by name and cast to an
        /// attribute definition.
        /// </summary>
        private void EnsureCoreNeeds(IAssetType assetType, AttributeSelection neededAttributes) {
            neededAttributes.Add(assetType.NameAttribute);
            neededAttributes.Add((IAttributeDefinition)((INameResolver)assetType)["Number"]);
        }

        /// <summary>
        /// Builds one select rooted at the oid's own ID attribute and moment. It adds each needed
        /// attribute, the relevant attribute and every term attribute. For a relation it also adds
        /// the related name path, but only when that path resolves: a token T whose related type's
        /// name attribute is Name gives T.Name. It returns the first row, or null when there are no
        /// rows.
        /// </summary>
        protected virtual Asset GetAsset(Oid oid, Oid instigator, IAttributeDefinition relevantAttribute, ICollection<Subscription> unfiltered, AttributeSelection neededAttributes)
        {
            ISelectStatement select = _meta.GetRootRelationSelectStatement(oid.AssetType.IDAttribute, oid, true, oid.Moment, new FilterContext(), Oid.Null);
            // ReSharper disable PossibleUnintendedReferenceComparison
            foreach (IAttributeDefinition need in neededAttributes) {
                select.Select(need);
            }
            if (relevantAttribute != null)
            {
                select.Select(relevantAttribute);
                if (relevantAttribute.AttributeType == AttributeType.Relation && relevantAttribute.RelatedAssetType != null)
                {
                    string relevantRelation = relevantAttribute.Token + "." + relevantAttribute.RelatedAssetType.NameAttribute.Name;
                    IAttributeDefinition dummy;
                    if (_meta.TryGetAttributeDefinition(relevantRelation, out dummy)) //do not add relation name if the attribute is not usable as a relation name
                    {
                        select.Select(_meta.GetAttributeDefinition(relevantRelation));
                    }
                }
            }
            foreach (var subscription in unfiltered) {
                foreach (var term in subscription.Terms) {
                    select.Select(term.Attribute);
                }
            }

            var results = select.Execute(_data);
            if (results.Count <= 0) return null;
            return results[0];
            // ReSharper restore PossibleUnintendedReferenceComparison
        }

        public virtual void Dispose()
        {
        }
    }

    public class LegacySubscriptionListener : SubscriptionListener
    {
        public LegacySubscriptionListener(SubscriptionMatcher subscriptionMatcher, IMetaModel meta, IDataStore data, IExceptionLogger logger, SendMessageEventProcessor messageSender, PublishEventProcessor publishEvent)
            : base(subscriptionMatcher, meta, data, logger, messageSender, publishEvent)
        {
        }

        public override void OnDataChanged(DataChangedEventArgs args)
        {
            // Runs the event on the caller's thread; exceptions are logged by TryOnDataChanged.
            TryOnDataChanged(args.Data);
        }
    }

    public class NoOpSubscriptionListener : SubscriptionListener
    {
        public NoOpSubscriptionListener(SubscriptionMatcher subscriptionMatcher, IMetaModel meta, IDataStore data, IExceptionLogger logger, SendMessageEventProcessor messageSender, PublishEventProcessor publishEvent)
            : base(subscriptionMatcher, meta, data, logger, messageSender, publishEvent)
        {
        }

        /// <summary>
        /// Events are ignored entirely: no subscriptions are looked up and nothing is sent or
        /// published.
        /// </summary>
        public override void OnDataChanged(DataChangedEventArgs args)
        {
        }
    }

    public class BackgroundThreadSubscriptionListener : SubscriptionListener
    {
        private readonly BackgroundThread _thread;

        public BackgroundThreadSubscriptionListener(SubscriptionMatcher subscriptionMatcher, IMetaModel meta, IDataStore data, IExceptionLogger logger, SendMessageEventProcessor messageSender, PublishEventProcessor publishEvent)
            : base(subscriptionMatcher, meta, data, logger, messageSender, publishEvent)
        {
            // The thread is created and TryOnDataChanged registered for EventEntry in the
            // constructor, so entries posted later reach that handler.
            _thread = new BackgroundThread("SubscriptionListener");
            _thread.Register<EventEntry>(TryOnDataChanged);
        }

        public override void OnDataChanged(DataChangedEventArgs args)
        {
            // Hands the entry to the background thread rather than processing it here.
            _thread.Post(args.Data);
        }

        public override void Dispose()
        {
            // Releases the background thread; the base Dispose has nothing to release.
            _thread.Dispose();
        }
    }
}
