/*
 * Stores webhook delivery receipts and reads them back for status reporting. Save writes the
 * response and header streams to the blob store first, then records their IDs in a WebhookReceipt
 * row. GetWebhookReceipts later left-joins those IDs back to Blob to rebuild the streams. The
 * other queries summarise receipts per subscription: the newest receipt for each of a set of
 * subscriptions, and when a subscription's current run of failed deliveries reached the last
 * retry. Every method builds its statements with the relational query builder and runs them as a
 * batch on the data store resolved at call time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElviRa.BlobStore;
using ElviRa.Data;
using ElviRa.Relational;
using ElviRa.Utility;
using ElviRa.Web.Webhook.Models;
using Expression = ElviRa.Relational.Expression;

namespace ElviRa.Web.Webhook {
    public class WebhookStatusRegistry : IWebhookStatusRegistry {
        private readonly ILocatorFor<IDataStore> _dataStoreLocator;
        private readonly IBlobStore _blobStore;

        /// <summary>
        /// Resolved through the locator on every access, so each call works against whatever store
        /// the locator yields at that moment.
        /// </summary>
        private IDataStore DataStore => _dataStoreLocator.Resolve();

        public WebhookStatusRegistry(
            ILocatorFor<IDataStore> dataStoreLocator, 
            IBlobStore blobStore) {
            _dataStoreLocator = dataStoreLocator;
            _blobStore = blobStore;
        }

        public void Save(WebhookReceipt receipt) {
            // Blobs are saved before the row is inserted so that their IDs can be stored in it. A
            // null stream leaves the matching ID column null. Convert.ToInt32 throws
            // OverflowException for a stream longer than int.MaxValue bytes.
            var responseIdentity = receipt.ResponseStream != null
                ? _blobStore.Save(receipt.ResponseStream, Convert.ToInt32(receipt.ResponseStream.Length), receipt.ContentType)
                : null;
            // Headers are always stored as text/plain; only the response blob uses the receipt's
            // ContentType.
            var headersIdentity = receipt.HeadersStream != null
                ? _blobStore.Save(receipt.HeadersStream, Convert.ToInt32(receipt.HeadersStream.Length), "text/plain")
                : null;

            var insertStatement = new InsertStatement("WebhookReceipt");
            insertStatement.Insert("SubscriptionGuid", receipt.SubscriptionGuid);
            insertStatement.Insert("Url", receipt.Url);
            insertStatement.Insert("AuthorizationHeader", receipt.AuthorizationHeader);
            insertStatement.Insert("Secret", receipt.Secret);
            insertStatement.Insert("ResponseId", responseIdentity?.ID);
            insertStatement.Insert("HeadersId", headersIdentity?.ID);
            insertStatement.Insert("Status", receipt.Status);
            insertStatement.Insert("TimeStamp", receipt.TimeStamp);
            insertStatement.Insert("RetryCount", receipt.RetryCount);
            insertStatement.Insert("WasReceived", receipt.WasReceived);

            DataStore.Execute(new Batch { Statements = { insertStatement } });
        }

        /// <summary>
        /// Returns the newest receipt's timestamp and retry count for each requested subscription,
        /// keyed by subscription Guid. The Guids become an inline table, and for each row a top-one
        /// subquery, ordered by TimeStamp descending, picks that subscription's latest
        /// WebhookReceipt.
        /// </summary>
        public IDictionary<Guid, WebhookStatus> GetStatusBySubscriptionGuids(IEnumerable<Guid> subscriptionGuids) {
            // An empty input returns the shared empty dictionary without querying the store.
            if (!subscriptionGuids.Any())
                return EmptyDictionary<Guid, WebhookStatus>.Default;

            var statement = new SimpleSelectStatement();
            var aliasGenerator = AliasGenerator.Create();
            // Turns the Guid list into a derived table whose single column is read below as Value.
            var subscriptionGuidList = statement.From(new Vector(Expression.List(subscriptionGuids)), aliasGenerator.Alias("subscriptionGuids"));
            // TopOne combined with descending TimeStamp order yields one row per outer Guid: its
            // most recent receipt.
            var latestStatusSelect = new SimpleSelectStatement { TopOne = true };
            var statusFrom = latestStatusSelect.From("WebhookReceipt", aliasGenerator.Alias("statusSelect"));
            latestStatusSelect.OrderBy(statusFrom["TimeStamp"], Sort.Descending);
            var subscriptionGuidSelected = subscriptionGuidList["Value"];
            // Correlates the subquery with the outer row; for Guid A it matches only receipts
            // whose SubscriptionGuid is A.
            statusFrom.OnFieldEqual("SubscriptionGuid", subscriptionGuidSelected);
            var timeStampSelectColumn = latestStatusSelect.Select(statusFrom["TimeStamp"], aliasGenerator.Alias("timeStamp"));
            var retryCountSelectColumn = latestStatusSelect.Select(statusFrom["RetryCount"], aliasGenerator.Alias("retryCount"));
            var latestStatus = subscriptionGuidList.OuterApply(latestStatusSelect, aliasGenerator.Alias("status"));
            // The apply is made inner, so Guids with no receipts are expected to drop out rather
            // than come back with null columns. The casts below read TimeStamp and RetryCount
            // without a DBNull check.
            latestStatus.PromoteToInner();
            var subscriptionGuidColumn = statement.Select(subscriptionGuidSelected);
            // Outer columns are read through the aliases given to the subquery's select list.
            var timeStampColumn = statement.Select(latestStatus[timeStampSelectColumn.Alias]);
            var retryCountColumn = statement.Select(latestStatus[retryCountSelectColumn.Alias]);

            DataStore.Execute(new Batch { Statements = { statement } });

            // ToDictionary throws ArgumentException if two rows carry the same subscription Guid.
            return statement.Result.Rows
                .Cast<DataRow>()
                .Select(row => new WebhookStatus {
                    SubscriptionGuid = (Guid)row[subscriptionGuidColumn.Index],
                    TimeStamp = (DateTime)row[timeStampColumn.Index],
                    RetryCount = (int)row[retryCountColumn.Index]
                })
                .ToDictionary(webhookStatus => webhookStatus.SubscriptionGuid, x => x);
        }

        /// <summary>
        /// Finds when the subscription's current failure run reached the last retry: the earliest
        /// failed receipt at retry MaxRetryCount - 1 that was recorded after the most recent
        /// received one. Both lookups run in one batch and share a variable, so the success query
        /// must come before the failure query.
        /// </summary>
        public DateTime? GetProbationStartBySubscriptionGuid(Guid subscriptionGuid) {
            // With MaxRetryCount 5, only receipts whose RetryCount is 4 count as final failed
            // attempts. The value is inlined as a literal rather than sent as a parameter.
            var maxRetryCountMinusOne = Expression.Literal(Configuration.MaxRetryCount - 1, DbType.Int32).DoNotParameterize();
            var batch = new Batch();
            var timeStampVariable = batch.OutputParameter("timestamp", DbType.DateTime2);
            // Starts at the minimum DateTime2, so that when no receipt was ever received, every
            // final failure passes the TimeStamp comparison below.
            var successTimeStampVariable = batch.Variable("sucessTimestamp", DbType.DateTime2, Expression.MinDateTime2());

            var successfulWebhookQuery = new SimpleSelectStatement { TopOne = true };
            var successfulWebhookFrom = successfulWebhookQuery.From("WebhookReceipt", "S");
            successfulWebhookFrom.OnFieldEqual("SubscriptionGuid", subscriptionGuid);
            // Only receipts with a nonzero WasReceived count as successes; the descending order
            // then keeps the latest of them.
            successfulWebhookFrom.On(Predicate.NotEqual(successfulWebhookFrom["WasReceived"], 0));
            successfulWebhookQuery.OrderBy(successfulWebhookFrom["TimeStamp"], Sort.Descending);
            successfulWebhookQuery.Assign(successTimeStampVariable, successfulWebhookFrom["TimeStamp"]);
            batch.Statements.Add(successfulWebhookQuery);

            var failedWebhookQuery = new SimpleSelectStatement { TopOne = true };
            var failedWebhookFrom = failedWebhookQuery.From("WebhookReceipt", "F");
            failedWebhookFrom.OnFieldEqual("SubscriptionGuid", subscriptionGuid);
            failedWebhookFrom.OnFieldEqual("RetryCount", maxRetryCountMinusOne);
            failedWebhookFrom.OnFieldEqual("WasReceived", 0);
            // A final failure older than the latest success no longer counts, so delivering once
            // ends a probation.
            failedWebhookFrom.On(failedWebhookFrom["TimeStamp"] > successTimeStampVariable);
            // Ascending order picks the first final failure after that success, which is when
            // probation began.
            failedWebhookQuery.OrderBy(failedWebhookFrom["TimeStamp"], Sort.Ascending);
            failedWebhookQuery.Assign(timeStampVariable, failedWebhookFrom["TimeStamp"]);
            batch.Statements.Add(failedWebhookQuery);

            DataStore.Execute(batch);

            // Null when no qualifying failure exists, because `as` turns a null or DBNull value
            // into null.
            return timeStampVariable.Value as DateTime?;
        }

        /// <summary>
        /// Returns up to numStatuses receipts for the subscription, newest first, with their
        /// response and header blobs loaded as in-memory streams.
        /// </summary>
        public IEnumerable<WebhookReceipt> GetWebhookReceipts(Guid subscriptionGuid, int numStatuses) {
            var aliasGenerator = AliasGenerator.Create();
            // Reads only the first page; PageSize caps the row count.
            var subscriptionWebhookStatuses = new PagedSelectStatement { PageStart = 0, PageSize = numStatuses };
            var receiptFrom = subscriptionWebhookStatuses.From("WebhookReceipt");
            subscriptionWebhookStatuses.OrderBy(receiptFrom["TimeStamp"], Sort.Descending);
            receiptFrom.OnFieldEqual("SubscriptionGuid", subscriptionGuid);
            // The Guid is selected as a constant, since every row already matches it.
            var subscriptionGuidColumn = subscriptionWebhookStatuses.Select(subscriptionGuid);
            var urlColumn = subscriptionWebhookStatuses.Select(receiptFrom["Url"]);
            var authorizationHeaderColumn = subscriptionWebhookStatuses.Select(receiptFrom["AuthorizationHeader"]);
            var secretColumn = subscriptionWebhookStatuses.Select(receiptFrom["Secret"]);
            var timeStampColumn = subscriptionWebhookStatuses.Select(receiptFrom["TimeStamp"]);
            var statusColumn = subscriptionWebhookStatuses.Select(receiptFrom["Status"]);
            var retryCountColumn = subscriptionWebhookStatuses.Select(receiptFrom["RetryCount"]);
            var wasReceivedColumn = subscriptionWebhookStatuses.Select(receiptFrom["WasReceived"]);

            // Left joins keep receipts whose ResponseId or HeadersId is null. Their Value then
            // reads as DBNull and becomes an empty stream.
            var responseJoin = receiptFrom.LeftJoin("Blob", aliasGenerator.Alias("response"));
            responseJoin.OnFieldEqual("ID", receiptFrom["ResponseId"]);
            var responseBlobValueColumn = subscriptionWebhookStatuses.Select(responseJoin["Value"]);

            var headersJoin = receiptFrom.LeftJoin("Blob", aliasGenerator.Alias("headers"));
            headersJoin.OnFieldEqual("ID", receiptFrom["HeadersId"]);
            var headersBlobValueColumn = subscriptionWebhookStatuses.Select(headersJoin["Value"]);

            DataStore.Execute(new Batch { Statements = { subscriptionWebhookStatuses } });

            // The projection is deferred. The rows are already fetched, but each enumeration of
            // the result builds new WebhookReceipt objects and new streams.
            return subscriptionWebhookStatuses.Result.Rows.Cast<DataRow>()
                .Select(row => new WebhookReceipt {
                    AuthorizationHeader = row[authorizationHeaderColumn.Index] == DBNull.Value ? "" : (string)row[authorizationHeaderColumn.Index],
                    Secret = row[secretColumn.Index] == DBNull.Value ? "" : (string)row[secretColumn.Index],
                    HeadersStream = GetBlobStream(row[headersBlobValueColumn.Index]),
                    ResponseStream = GetBlobStream(row[responseBlobValueColumn.Index]),
                    RetryCount = (int)row[retryCountColumn.Index],
                    Status = (int)row[statusColumn.Index],
                    SubscriptionGuid = (Guid)row[subscriptionGuidColumn.Index],
                    TimeStamp = (DateTime)row[timeStampColumn.Index],
                    Url = (string)row[urlColumn.Index],
                    WasReceived = (bool) row[wasReceivedColumn.Index]
                });
        }

        /// <summary>
        /// Wraps a blob column value in a MemoryStream. DBNull from an unmatched left join yields
        /// an empty stream rather than null, so callers can read it without a null check.
        /// </summary>
        private System.IO.Stream GetBlobStream(object value) {
            if(value != DBNull.Value)
                return new System.IO.MemoryStream((byte[]) value);
            return new System.IO.MemoryStream();
        }
    }
}
