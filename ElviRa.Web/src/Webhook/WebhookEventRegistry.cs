/*
 * Persists webhook events to the WebhookEvents table and reads them back for delivery. SaveEvents
 * inserts all rows in one batch and then raises WebhookEventCommitted once per distinct
 * subscription, so listeners can start delivery. Reads return the events with a sequence id
 * greater than a given value that also match either a subscription Guid or a recipient URL, in
 * ascending sequence order.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Data;
using ElviRa.EventStore;
using ElviRa.Relational;
using ElviRa.Utility.Extensions;
using static ElviRa.Extensions;

namespace ElviRa.Web.Webhook
{
    public class WebhookEventRegistry : IWebhookEventRegistry
    {
        private readonly IDataStore _dataStore;

        public WebhookEventRegistry(IDataStore dataStore)
        {
            _dataStore = dataStore;
        }

        /// <summary>
        /// With empty input, nothing is written and no event is raised. Events are raised only
        /// after Execute returns, so listeners can already read the new rows.
        /// </summary>
        public void SaveEvents(IEnumerable<WebhookEvent> events)
        {
            var webhookEvents = events.ToList();
            if (webhookEvents.IsEmpty()) return;

            var batch = new Batch();
            webhookEvents
                .Select(webhookEvent =>
                {
                    var statement = new InsertStatement("WebhookEvents");
                    statement.Insert("SequenceId", webhookEvent.SequenceId);
                    statement.Insert("CommitStamp", Expression.DateTime2(webhookEvent.TimeStamp));
                    statement.Insert("Payload", webhookEvent.ToJsonBytes());
                    statement.Insert("SubscriptionGuid", webhookEvent.SubscriptionGuid);
                    statement.Insert("RecipientUrl", webhookEvent.Url);
                    return statement;
                })
                .ForEach(statement => batch.Statements.Add(statement));
            _dataStore.Execute(batch);

            // For example, events for subscriptions A, B and A raise the event for A and then for
            // B.
            webhookEvents
                .Select(webhookEvent => webhookEvent.SubscriptionGuid)
                .Distinct()
                .ForEach(OnWebhookEventCommitted);
        }

        public IEnumerable<WebhookEvent> GetEventsAfterByUrl(int sequenceId, string url)
        {
            return GetEventsAfter(sequenceId, "RecipientUrl", url);
        }

        public IEnumerable<WebhookEvent> GetEventsAfterBySubscription(int sequenceId, Guid subscriptionGuid)
        {
            return GetEventsAfter(sequenceId, "SubscriptionGuid", subscriptionGuid);
        }

        /// <summary>
        /// The URL string and the subscription Guid both reach this method as an Expression
        /// compared against the chosen column.
        /// </summary>
        private IEnumerable<WebhookEvent> GetEventsAfter(int sequenceId, string matchColumn, Expression matchValue)
        {
            var select = new PagedSelectStatement { PageSize = 100 };
            var from = select.From("WebhookEvents");
            from.On(Predicate.GreaterThan(from["SequenceId"], sequenceId));
            from.On(Predicate.Equal(from[matchColumn], matchValue));

            var payloadColumn = select.Select(from["Payload"]);
            select.OrderBy(from["SequenceId"], Sort.Ascending);

            var ixPayload = payloadColumn.Index;

            var batch = new Batch();
            batch.Statements.Add(select);

            _dataStore.Execute(batch);
            // The Select is lazy, so each enumeration parses the payloads again from the loaded
            // rows; the base subscription calls ToList so that this happens only once.
            var selectedEvents = select.Result.Rows.Cast<DataRow>()
                                                            .Select(row => ((byte[])row[ixPayload]).FromJson<WebhookEvent>());

            return selectedEvents;
        }

        public event EventHandler<WebhookEventCommittedEventArgs> WebhookEventCommitted;

        /// <summary>
        /// Exceptions from handlers are gathered and then thrown together as one MultipleException.
        /// Because this runs inside ForEach, a throw stops the remaining subscriptions from being
        /// notified and reaches the caller after the rows are already stored.
        /// </summary>
        private void OnWebhookEventCommitted(Guid subscriptionGuid)
        {
            IList<Exception> exceptions = new List<Exception>();
            WebhookEventCommitted.SafelyInvoke(null, new WebhookEventCommittedEventArgs(subscriptionGuid), exceptions);

            if (exceptions.Any())
                throw new MultipleException(exceptions);
        }
    }
}
