/*
 * Catch-up subscription that turns recent asset audit rows into change events and saves each to
 * the meta stream. Pending events come from a paged query over AssetAudit and MultiMultiAudit
 * joined to Audit, limited to the last seven days, changes with a known author and three excluded
 * asset types. The milepost is the (audit ID, asset ID) pair of the last event; with none stored
 * only the newest row is read, afterwards up to ten rows past it in ascending order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ElviRa.Data;
using ElviRa.Eventing;
using ElviRa.Meta;
using ElviRa.Meta.EventDefinitions;
using ElviRa.Relational;
using ElviRa.Utility.Extensions;

namespace ElviRa.EventStore.MetaStream
{
    public class AuditSubscription : ISyncCatchupSubscription<EventEntry, AuditSubscription.Milepost>
    {
        private const int MaxPage = 10;
        /// <summary>
        /// Added to the current date, so only audits changed within the past seven days are read.
        /// </summary>
        private const int ProcessingWindowDays = -7;

        private static readonly ListExpression ExcludedAssetTypes = Expression.List(
            Expression.Literal("Message", DbType.AnsiStringFixedLength),
            Expression.Literal("MessageReceipt", DbType.AnsiStringFixedLength),
            Expression.Literal("Access", DbType.AnsiStringFixedLength)
            );

        private readonly IDataStore _dataStore;
        private readonly IMetaModel _metaModel;
        private readonly MetaStreamService _metaStreamService;
        private readonly PendingEventsLimit _limit;
        private readonly IMetaEventHelper _metaHelper;

        public AuditSubscription(IDataStore dataStore, IMetaModel metaModel, MetaStreamService metaStreamService, IMetaEventHelper metaHelper, PendingEventsLimit limit)
        {
            _metaHelper = metaHelper;
            _dataStore = dataStore;
            _metaModel = metaModel;
            _metaStreamService = metaStreamService;
            _limit = limit;
        }

        public string Name
        {
            get { return "AuditSubscription"; }
        }

        public Milepost GetInitialMilepost()
        {
            // With no initial milepost the manager uses the stored one or a new one whose values
            // are both null.
            return null;
        }

        public Milepost GetNewMilepost(EventEntry ev)
        {
            // Key holds the asset ID and Moment the audit ID, as GetPendingEvents builds the Oid,
            // so the milepost points at this row.
            return new Milepost
            {
                MaxAsset = (int) ev.AssetOid.Key,
                MaxAudit = (int) ev.AssetOid.Moment
            };
        }

        public void ProcessEvent(EventEntry ev)
        {
            var metaEvent = _metaHelper.GenerateMetaEvent(ev);

            _metaStreamService.SaveEvent(metaEvent);
        }

        public IEnumerable<EventEntry> GetPendingEvents(Milepost mileposts)
        {
            return GetPendingEvents(mileposts.MaxAudit, mileposts.MaxAsset);
        }

        public enum PendingEventsLimit
        {
            None,
            Horizon
        }

        public class Milepost
        {
            public int? MaxAudit { get; set; }
            public int? MaxAsset { get; set; }
        }

        private IEnumerable<EventEntry> GetPendingEvents(int? maxAudit, int? maxAsset)
        {
            var assetAuditFrom = GetAssetAuditFrom("AssetAudit");
            // Combines both audit tables, each projected to AssetID, AssetType and AuditID.
            assetAuditFrom.Union = GetAssetAuditFrom("MultiMultiAudit");

            var pagedSelect = new PagedSelectStatement();
            FromClause from = pagedSelect.From(assetAuditFrom, "AssetAudits");

            var join = from.Join("Audit");
            join.OnFieldsEqual("ID", "AuditID");
            join.On(join["ChangeDateUTC"] > Expression.DateAdd(DatePart.Day, ProcessingWindowDays, Expression.CurrentDate()));
            join.On(join["ChangedByID"].IsNotNull());

            pagedSelect.Where(Predicate.NotIn(from["AssetType"], ExcludedAssetTypes));

            pagedSelect.Select(from["AssetID"]);
            pagedSelect.Select(from["AssetType"]);
            pagedSelect.Select(from["AuditID"]);
            pagedSelect.Select(join["ChangedByID"]);
            pagedSelect.Select(join["ChangeDateUTC"]);

            if (maxAudit.HasValue)
            {
                // With Horizon, rows are further limited to AuditID at or below the ID returned by
                // dbo.AuditHorizon for the milepost's audit.
                if (_limit == PendingEventsLimit.Horizon)
                {
                    var auditHorizon = Expression.Function("dbo.AuditHorizon", maxAudit);
                    var horizon = from.Join(auditHorizon, "Horizon");
                    horizon.On(Predicate.LessOrEqual(from["AuditID"], horizon["ID"]));
                }
                join.On(join["ID"].IsGreaterThanOrEqualTo(maxAudit));
                // Keyset paging on (AuditID, AssetID): for milepost (100, 7), row (100, 7) is
                // excluded while (100, 8) and (101, 1) are included.
                pagedSelect.Where(Predicate.Or(
                    from["AuditID"].IsGreaterThan(maxAudit),
                    Predicate.And(
                        from["AuditID"].EqualTo(maxAudit),
                        from["AssetID"].IsGreaterThan(maxAsset)
                    )));
                pagedSelect.OrderBy(from["AuditID"], Sort.Ascending);
                pagedSelect.OrderBy(from["AssetID"], Sort.Ascending);
                pagedSelect.PageSize = MaxPage;
            }
            else
            {
                // Without a milepost only the newest row is read, so processing starts at the
                // latest change and older ones are not replayed.
                pagedSelect.OrderBy(from["AuditID"], Sort.Descending);
                pagedSelect.OrderBy(from["AssetID"], Sort.Descending);
                pagedSelect.PageSize = 1;
            }

            var batch = new Batch { Statements = { pagedSelect } };
            _dataStore.Execute(batch);

            var events = new List<EventEntry>();
            foreach (DataRow dr in pagedSelect.Result.Rows)
            {
                var type = _metaModel.GetAssetType(dr["AssetType"].ToString());
                // The audit ID becomes the Oid moment, which GetNewMilepost reads back as
                // MaxAudit.
                var assetOid = new Oid(type, (int) dr["AssetID"], (int) dr["AuditID"]);
                var memberOid = new Oid(_metaModel.GetAssetType("Member"), (int) dr["ChangedByID"]);
                var ev = new EventEntry(assetOid, 0, memberOid, new AssetChangedEventDefinition("Changed", type), ((DateTime) dr["ChangeDateUTC"]).AsUtc());

                events.Add(ev);
            }

            return events;
        }

        /// <summary>
        /// One projection for both tables so the union lines up column by column.
        /// </summary>
        private static SimpleSelectStatement GetAssetAuditFrom(string tablename)
        {
            var statement = new SimpleSelectStatement();
            FromClause from = statement.From(tablename);
            statement.Select(from["ID"], "AssetID");
            statement.Select(from["AssetType"]);
            statement.Select(from["AuditID"]);
            return statement;
        }
    }
}
