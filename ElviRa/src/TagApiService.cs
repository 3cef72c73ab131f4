/*
 * Manages free-text tags on assets. It counts and searches tags, merges or removes tag values, and
 * stores a color per tag. Each operation builds relational statements into a Batch, which Execute
 * runs under a lock on the data store. Base-asset tags are rows in BaseAssetTaggedWith and may
 * have a color in TagColor; tags for a named field are rows in CustomTag, told apart by
 * Definition, and TagTableName picks the table. Most public operations need LogIn first, because
 * their security filters and privilege checks read the member it records. Merge and Remove share
 * one pipeline: audit row, key set of affected assets, end-dating old tag rows, stamping those
 * assets with the audit id, then one Changed event per asset.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElviRa.Contract;
using ElviRa.Data;
using ElviRa.Domain;
using ElviRa.Eventing;
using ElviRa.Meta;
using ElviRa.Relational;
using ElviRa.Security;
using ElviRa.Utility.Extensions;
using SelectStatement = ElviRa.Relational.SelectStatement;
using Table = ElviRa.Relational.Table;

namespace ElviRa
{
    public class TagApiService : ITagApiService
    {
        /// <summary>
        /// Built in the constructor from the same meta model and data store; CheckPrivileges asks
        /// it for the logged-in member's privileges.
        /// </summary>
        private readonly IPermissionStore _permissionStore;

        private const string TagsValueColumn = "Value";
        private const string TagsIdColumn = "ID";
        private const string AuditEndColumn = "AuditEnd";
        private const string AuditBeginColumn = "AuditBegin";
        private const string DefinitionColumn = "Definition";
        private const string TagsTableName = "BaseAssetTaggedWith";
        private const string CustomTagsTableName = "CustomTag";
        private const string TagColorTableName = "TagColor";
        private const string TagColumn = "Tag";
        private const string ColorNameColumn = "ColorName";
        /// <summary>
        /// Saved through StringTable as the ChangeReason of the Audit row that each Merge writes.
        /// </summary>
        public static readonly string MergeTagReason = "Admin Requested Tag Merger";
        /// <summary>
        /// Saved as the ChangeReason of the Audit row that each Remove writes.
        /// </summary>
        public static readonly string RemoveTagReason = "Admin Requested Tag Removal";
        /// <summary>
        /// Color reported when a base tag has no TagColor row, and always for custom-field tags,
        /// whose queries never read TagColor.
        /// </summary>
        public static readonly string DefaultTagColor = "yellow500";
        private readonly IMetaModel _meta;
        private readonly IDataStore _data;
        private readonly IAuthenticator _authenticator;
        private readonly IEventQueue _eventQueue;
        /// <summary>
        /// Null until LogIn succeeds; CheckLoggedIn rejects work while it is null, and its Key
        /// becomes the instigator parameter in security filters and audits.
        /// </summary>
        private Oid _loggedinmemberoid;

        public TagApiService(IMetaModel meta, IDataStore data, IAuthenticator authenticator, IEventQueue eventQueue)
        {
            _meta = meta;
            _data = data;
            _authenticator = authenticator;
            _eventQueue = eventQueue;
            _permissionStore = new SecurityModel(_meta, _data);
        }

        /// <summary>
        /// The lock on the shared data store object means two batches run through this instance are
        /// never executed at the same moment.
        /// </summary>
        private void Execute(Batch batch)
        {
            lock (_data)
                _data.Execute(batch);
        }

        /// <summary>
        /// The member id is stored only after Validate returns, so a failed validation leaves any
        /// earlier login in place.
        /// </summary>
        public void LogIn(Ticket ticket)
        {
            _authenticator.Validate(ticket);
            _loggedinmemberoid = new Oid(_meta.GetAssetType("Member"), ticket.MemberID);
        }

        /// <summary>
        /// Returns counts for one exact tag value. It left-joins a per-value count of open rows the
        /// member may update on active assets onto a count of all open rows. Example: "ui" is open
        /// on 5 assets and the member may update 3 active ones, giving UnsecuredCount 5 and
        /// SecuredCount 3.
        /// </summary>
        public TagResult GetTagWithName(string tag, string field)
        {
            if (tag == null)
                throw new ArgumentNullException("tag");
            var tagTableName = TagTableName(field);
            CheckLoggedIn();
            var gen = AliasGenerator.Create();
            var batch = new Batch();
            var instigatorVariable = batch.InputParameter(gen.Alias("instigator"), DbType.Int32, _loggedinmemberoid.Key);
            var inputTextVariable = batch.InputParameter(gen.Alias("tag"), DbType.String, tag);
            var securedTagsSelect = new SimpleSelectStatement(); // securedTagsSelect would be any tag that a user can see
            var hasFieldFilter = !String.IsNullOrEmpty(field);
            var tags = securedTagsSelect.From(tagTableName, gen.Alias("SecuredTags"));
            securedTagsSelect.Select(tags[TagsValueColumn]);
            securedTagsSelect.Select(Expression.Count(), "Count");
            // Rows with AuditEnd set are ended history; only open rows are counted.
            securedTagsSelect.WhereIsNull(tags[AuditEndColumn]);
            securedTagsSelect.Where(Predicate.Equal(tags[TagsValueColumn], inputTextVariable));
            if (hasFieldFilter) {
                securedTagsSelect.Where(Predicate.Equal(tags[DefinitionColumn], field));
            }
            securedTagsSelect.GroupBy(tags[TagsValueColumn]);
            // Adds the BaseAsset, Member, Role, AssetType and ACL joins to this query only, so
            // just the secured count depends on the member's rights and on asset state.
            EnforceSecurityAndActiveState(securedTagsSelect.WhereClause, tags, instigatorVariable, gen);
            // Unlike the secured query, this count ignores asset state and permissions and counts
            // every open row with the value.
            var unsecuredTagsSelect = new SimpleSelectStatement(); // unsecuredTagSelect would be all tags
            var allTags = unsecuredTagsSelect.From(tagTableName, gen.Alias("UnsecuredTags"));
            unsecuredTagsSelect.Select(allTags[TagsValueColumn]);
            unsecuredTagsSelect.Select(Expression.Count(), "Count");
            unsecuredTagsSelect.WhereIsNull(allTags[AuditEndColumn]);
            unsecuredTagsSelect.Where(Predicate.Equal(allTags[TagsValueColumn], inputTextVariable));
            if (hasFieldFilter) {
                unsecuredTagsSelect.Where(Predicate.Equal(allTags[DefinitionColumn], field));
            }
            unsecuredTagsSelect.GroupBy(allTags[TagsValueColumn]);
            var combined =  new SimpleSelectStatement();
            var unsecuredAllTags = combined.From(unsecuredTagsSelect, gen.Alias("unsecured"));
            var securedAllTags = unsecuredAllTags.LeftJoin(securedTagsSelect, gen.Alias("secured"));
            securedAllTags.OnFieldsEqual(TagsValueColumn, TagsValueColumn);
            combined.Select(unsecuredAllTags[TagsValueColumn]);
            combined.Select(unsecuredAllTags["Count"], "UnsecuredCount");
            combined.Select(Expression.IfNull(securedAllTags["Count"], Expression.Zero()), "SecuredCount");
            // TagColor is keyed by tag value alone and is joined only for base-asset tags.
            if (!hasFieldFilter) {
                var tagColors = unsecuredAllTags.LeftJoin(TagColorTableName);
                tagColors.OnFieldsEqual(TagColumn, TagsValueColumn);
                combined.Select(Expression.IfNull(tagColors[ColorNameColumn], DefaultTagColor), ColorNameColumn);
            }
            else {
                combined.Select(DefaultTagColor, ColorNameColumn); //always default for Non-null definitions
            }
            batch.Statements.Add(combined);
            Execute(batch);
            // No rows means the value is not open on any asset, giving InvalidTagResult; otherwise
            // the single row is keyed by its Value, which the equality filter ties to the input.
            return combined.Result.Rows.Count == 0 ? new InvalidTagResult() : ProcessCounts(combined.Result)[tag];
        }

        /// <summary>
        /// Guard used by every public entry point that needs a member; CheckPrivilege calls it
        /// before the privilege lookup, which needs a non-null member oid.
        /// </summary>
        private void CheckLoggedIn()
        {
            if (_loggedinmemberoid == null)
                throw new SecurityException("Violation'Security'NotLoggedIn");
        }

        private void CheckPrivilege(string privilege)
        {
            CheckLoggedIn();
            CheckPrivileges(privilege);
        }

        /// <summary>
        /// HasAll must hold for every listed name, so one missing privilege rejects the whole call
        /// with a SecurityException.
        /// </summary>
        private void CheckPrivileges(params string[] privileges)
        {
            var permissions = _permissionStore.GetPrivileges(_loggedinmemberoid);
            if (!permissions.HasAll(privileges))
                throw new SecurityException("Violation'Security'InsufficientPrivileges");
        }

        /// <summary>
        /// Substring search that returns distinct tag values and their colors. A null field, or a
        /// field whose attribute is named TaggedWith, searches base-asset tags; any other field
        /// searches CustomTag rows.
        /// </summary>
        public IEnumerable<Tag> SearchForTagsContaining(string searchTerm, string field)
        {
            if (searchTerm == null)
                throw new ArgumentNullException("searchTerm");
            CheckLoggedIn();
            if (field == null) { //null field implied Base Asset Tags - they are special
                return _SearchForBaseAssetTagsContaining(searchTerm);
            }
            IAttributeDefinition attr = _meta.GetAttributeDefinition(field);
            if (attr.Name == "TaggedWith") {
                //Internal Migration, Test, or Asset Type of BaseAsset that has not been not added
                return _SearchForBaseAssetTagsContaining(searchTerm);
            }
            // Inherited attribute definitions are resolved to their Base, and that token is what
            // CustomTag.Definition is compared against.
            attr = attr.Base != null ? attr.Base : attr;
            var gen = AliasGenerator.Create();
            var batch = new Batch();
            // Distinct on Value plus the constant color gives one entry per tag value, however
            // many assets carry it.
            var securedTagsSearch = new SimpleSelectStatement { Distinct = true };
            var securedTags = securedTagsSearch.From(CustomTagsTableName);
            securedTagsSearch.Select(securedTags[TagsValueColumn]);
            securedTagsSearch.Select(DefaultTagColor, ColorNameColumn); //always Default Color
            securedTagsSearch.WhereEqual(securedTags[DefinitionColumn], attr.Token);
            securedTagsSearch.Where(Predicate.Contains(securedTags[TagsValueColumn], searchTerm));
            securedTagsSearch.WhereIsNull(securedTags[AuditEndColumn]);
            batch.Statements.Add(securedTagsSearch);
            // The join is added after the statement is queued; it still becomes part of the
            // statement object already in the batch, before Execute runs.
            var baseAsset = securedTags.Join(ElviRa.Meta.AssetTables.BaseAsset_Now, gen.Alias("BaseAsset"));
            baseAsset.OnFieldsEqual(TagsIdColumn, TagsIdColumn);
            // Only asset state filters this search, with no member rights check. The cut-off is
            // AssetState.Dead, not the Closed cut-off that EnforceActiveState uses.
            securedTagsSearch.WhereClause.And(Predicate.Or(
                Predicate.LessThan(baseAsset["AssetState"], (byte)AssetState.Dead),
                Predicate.Equal(baseAsset["AssetState"], (byte)AssetState.Template)));
            Execute(batch);
            return ConvertDataTableToEnumerable(securedTagsSearch.Result);
        }
        /// <summary>
        /// Base-asset version of the search: it matches open BaseAssetTaggedWith rows by substring
        /// and takes each value's TagColor entry, or the default color if there is none.
        /// </summary>
        public IEnumerable<Tag> _SearchForBaseAssetTagsContaining(string searchTerm)
        {
            var gen = AliasGenerator.Create();
            var batch = new Batch();
            var tagsSearch = new SimpleSelectStatement { Distinct = true };
            var tags = tagsSearch.From(TagsTableName);
            tagsSearch.Select(tags[TagsValueColumn]);
            tagsSearch.Where(Predicate.Contains(tags[TagsValueColumn], searchTerm));
            tagsSearch.WhereIsNull(tags[AuditEndColumn]);
            batch.Statements.Add(tagsSearch);
            var baseAsset = tags.Join(AssetTables.BaseAsset_Now, gen.Alias("BaseAsset"));
            baseAsset.OnFieldsEqual(TagsIdColumn, TagsIdColumn);
            var tagColors = tags.LeftJoin(TagColorTableName);
            tagColors.OnFieldsEqual(TagColumn, TagsValueColumn);
            tagsSearch.Select(Expression.IfNull(tagColors[ColorNameColumn], DefaultTagColor), ColorNameColumn);
            tagsSearch.WhereClause.And(Predicate.Or(
                                        Predicate.LessThan(baseAsset["AssetState"], (byte)AssetState.Dead),
                                        Predicate.Equal(baseAsset["AssetState"], (byte)AssetState.Template)));
            Execute(batch);
            return ConvertDataTableToEnumerable(tagsSearch.Result);
        }

        /// <summary>
        /// Replaces every open occurrence of the mergeFrom values with mergeTo on assets the member
        /// may update. Example: merge {"bug","defect"} into "defect". An asset with only "bug" has
        /// that row ended and a "defect" row inserted. An asset with both has "bug" ended and no
        /// insert, because "defect" is already open.
        /// </summary>
        public void Merge(IEnumerable<string> mergeFrom, string mergeTo, string field)
        {
            if (mergeFrom == null)
                throw new ArgumentNullException("mergeFrom");
            // Entries that DB.Str reports as null are dropped; if none remain, the call fails
            // before any privilege check or database work.
            var mergeFromSet = new List<string>(mergeFrom.Select(m => (DB.Str)m).Where(m => !m.IsNull).Select(m => m.ToString()));
            if (!mergeFromSet.Any())
                throw new ArgumentException("mergeFrom");
            var mergeToValue = (DB.Str)mergeTo;
            if (mergeToValue.IsNull)
                throw new ArgumentNullException("mergeTo");
            // The privilege check comes after argument validation, so bad arguments raise argument
            // exceptions even for members without ManageTags.
            CheckPrivilege("ManageTags");
            var gen = AliasGenerator.Create();
            var batch = new Batch();
            var instigatorVariable = batch.InputParameter(gen.Alias("instigator"), DbType.Int32, _loggedinmemberoid.Key);
            var auditIdVariable = batch.OutputParameter(gen.Alias("auditid"), DbType.Int32);
            var lastAuditIdVariable = batch.OutputParameter(gen.Alias("lastAuditId"), DbType.Int32);
            // The audit statements are queued first, because the statements after them write
            // auditIdVariable into tag rows and Asset_Now.
            GenerateAudit(auditIdVariable, instigatorVariable, lastAuditIdVariable, batch, gen, MergeTagReason);
            // The key set must be filled before RemoveOldTags runs. Its query only matches open
            // rows, so once the from-tags are ended no asset would be found.
            var keySet = BuildKeySet(mergeFromSet, batch, instigatorVariable, gen, field);
            var tracked = AddTrackedTable(batch, gen);
            // mergeToValue is passed as toValue so that rows already holding the target value stay
            // open when the target is also listed in mergeFrom.
            RemoveOldTags(mergeFromSet, mergeToValue, batch, auditIdVariable, keySet, gen, field, tracked);
            if (string.IsNullOrEmpty(field)) //remove colors for deleted tags
                RemoveTagColors(mergeFrom.Where(value => value != mergeTo), batch); 
            // Queued after the removal, so the NotExists check in InsertNewTags sees which assets
            // still hold an open row with the target value.
            InsertNewTags(mergeToValue, keySet, batch, auditIdVariable, gen, field, tracked);
            GenerateAssetAudits(keySet, batch, auditIdVariable, gen, tracked);
            var events = BuildEvents(keySet, batch, gen);
            Execute(batch);
            // Output parameter values are read here, so this call must follow Execute.
            PublishEvents(events.Result, auditIdVariable, lastAuditIdVariable);
        }

        /// <summary>
        /// Turns each key-set row into an EventEntry. The asset oid carries the new audit id, and
        /// the entry carries the highest audit id that existed before this batch, then the whole
        /// list is enqueued in one call.
        /// </summary>
        private void PublishEvents(DataTable result, Variable auditId, Variable lastAuditId)
        {
            var events = new List<EventEntry>();
            foreach (DataRow row in result.Rows) {
                var oid = new Oid(_meta.GetAssetType((string)row["AssetType"]), (int)row[TagsIdColumn], (int)auditId.Value);
                var eventDef = _meta.GetEventDefinition((string)row["EventName"]);
                var eventEntry = new EventEntry(oid, (int)lastAuditId.Value, _loggedinmemberoid, eventDef);
                events.Add(eventEntry);
            }
            _eventQueue.Enqueue(events);
        }

        /// <summary>
        /// Selects one row per key-set asset with its ID, AssetType and an event name built from
        /// the type. For example, AssetType "Member" gives "Member.Changed".
        /// </summary>
        private SelectStatement BuildEvents(Source keySet, Batch batch, AliasGenerator generate)
        {
            var selectStatement = new SimpleSelectStatement();
            var keys = selectStatement.From(keySet, generate.Alias("KeySet"));
            selectStatement.Select(keys[TagsIdColumn], TagsIdColumn);
            selectStatement.Select(keys["AssetType"], "AssetType");
            selectStatement.Select(Expression.Concatenation(keys["AssetType"], Expression.Literal(".Changed", DbType.AnsiStringFixedLength)), "EventName");
            batch.Statements.Add(selectStatement);
            return selectStatement;
        }

        /// <summary>
        /// Queues the update that moves AuditBegin on Asset_Now to the new audit id for each asset
        /// whose tag rows were written into the tracked table.
        /// </summary>
        private void GenerateAssetAudits(Source keySet, Batch batch, Expression auditId, AliasGenerator generate, Source tracked)
        {
            batch.Comment("Track Audits Left");
            batch.Statements.Add(UpdateAssetNowFromTracked("ID1", auditId, keySet, generate, tracked));
        }

        /// <summary>
        /// Joins tracked rows to the key set on ID = tracked.ID1 to learn each asset's AssetType,
        /// then updates the matching Asset_Now rows. Assets in the key set with no tracked row are
        /// left unstamped. An asset tracked twice, once for an ended row and once for an inserted
        /// one, receives the same value twice.
        /// </summary>
        private UpdateStatement UpdateAssetNowFromTracked(string id, Expression auditId, Source keySet, AliasGenerator generate, Source tracked)
        {
            var innerSelect = new SimpleSelectStatement();
            var trackedRows = innerSelect.From(tracked, generate.Alias("Tracked"));
            var keys = trackedRows.Join(keySet, "KeySet");
            keys.OnFieldEqual(TagsIdColumn, trackedRows[id]);
            var outerUpdate = new UpdateStatement(AssetTables.Asset_Now);
            var trackedWithAssetTypes = outerUpdate.From(innerSelect, generate.Alias("trackedWithAssetTypes"));
            outerUpdate.Update(AuditBeginColumn, auditId);
            outerUpdate.WhereFieldEqual(TagsIdColumn, trackedWithAssetTypes[id]);
            outerUpdate.WhereFieldEqual("AssetType", trackedWithAssetTypes["AssetType"]);
            return outerUpdate;
        }

        /// <summary>
        /// Inserts one open row with the target value per key-set asset, tagged with the new audit
        /// id. For a custom field it also sets Definition, so the row lands under the same field
        /// that was merged.
        /// </summary>
        private void InsertNewTags(string mergeTo, Source keySet, Batch batch, Expression auditId, AliasGenerator generate, string field, Target tracked)
        {
            var tagTableName = TagTableName(field);
            var insertSelect = new SimpleSelectStatement();
            var selectedKeys = insertSelect.From(keySet, generate.Alias("KeySet"));

            var insert = new InsertStatement(insertSelect, new Table(tagTableName), tracked);
            // Each inserted row's ID is written into the tracked table passed to the
            // InsertStatement, alongside a null second value; UpdateAssetNowFromTracked later
            // reads those IDs.
            AssetMaintainHistory.OutputIntoOne(insert.OutputClause, insert.OutputClause.Inserted(TagsIdColumn), Expression.Null());
            insert.Insert(AuditBeginColumn, auditId);
            insert.Insert(TagsValueColumn, mergeTo);
            insert.Insert(TagsIdColumn, selectedKeys[TagsIdColumn]);
            if (!string.IsNullOrEmpty(field))
                insert.Insert(DefinitionColumn, field);

            // The NotExists filter skips assets that already have an open row with the target
            // value, so a merge never creates a duplicate open tag on one asset.
            var tagExists = new SimpleSelectStatement();
            var tags = tagExists.From(tagTableName);
            tags.OnFieldEqual(TagsIdColumn, selectedKeys[TagsIdColumn]);
            tags.OnFieldEqual(TagsValueColumn, mergeTo);
            tags.OnFieldIsNull(AuditEndColumn);
            if (!string.IsNullOrEmpty(field))
                tags.OnFieldEqual(DefinitionColumn, field);

            insert.Where(Predicate.NotExists(tagExists));

            batch.Statements.Add(insert);
        }

        /// <summary>
        /// Ends matching open rows by setting AuditEnd to the new audit id rather than deleting
        /// them, so they stay as history. A row is touched only if its asset is in the key set, its
        /// value is in fromList and it differs from toValue.
        /// </summary>
        private void RemoveOldTags(List<string> fromList, string toValue, Batch batch, Expression auditId, Source keySet, AliasGenerator generate, string field, Target tracked)
        {
            var tagTableName = TagTableName(field);
            var tags = new UpdateStatement(tagTableName, tracked);
            var selectedKeys = tags.From(keySet, generate.Alias("KeySet"));
            // The IDs of updated rows go to the tracked table, the same way as for InsertNewTags,
            // so ended tags also cause the asset's AuditBegin to be stamped.
            AssetMaintainHistory.OutputIntoOne(tags.OutputClause, tags.OutputClause.Inserted(TagsIdColumn), Expression.Null());
            selectedKeys.OnFieldEqual(TagsIdColumn, tags[TagsIdColumn]);
            tags.Update(AuditEndColumn, auditId);
            tags.WhereFieldIsNull(AuditEndColumn);
            if (!string.IsNullOrEmpty(field))
                tags.WhereFieldEqual(DefinitionColumn, field);
            tags.Where(Predicate.In(tags[TagsValueColumn], fromList));
            // Remove passes null here, so every listed value is ended with no exception for a
            // target.
            if (toValue != null)
                tags.Where(Predicate.NotEqual(tags[TagsValueColumn], toValue));
            batch.Statements.Add(tags);
        }

        /// <summary>
        /// Declares the tracked table and registers it with the batch; it must exist before the
        /// update and insert statements that write into it.
        /// </summary>
        private TempTableBase AddTrackedTable(Batch batch, AliasGenerator generate)
        {
            var tableVariable = AssetMaintainHistory.DeclareTrackedTable(generate.Alias("Tracked"));
            batch.TempTables.Add(tableVariable);
            return tableVariable;
        }

        /// <summary>
        /// Fills a temp key set with each asset that has an open row for any listed value, on an
        /// active asset the member may update, and returns the key set for later statements to join
        /// against.
        /// </summary>
        private Source BuildKeySet(List<string> mergeFrom, Batch batch, Variable instigator, AliasGenerator generate, string field)
        {
            var tagTableName = TagTableName(field);
            var selectKeys = new SimpleSelectStatement();
            var tags = selectKeys.From(tagTableName, generate.Alias(tagTableName));
            var baseAsset = JoinBaseAsset(tags, generate);
            selectKeys.WhereIsNull(tags[AuditEndColumn]);
            if (!string.IsNullOrEmpty(field))
                selectKeys.WhereEqual(tags[DefinitionColumn], field); //where the definitions match the incoming attribute
            selectKeys.Where(Predicate.In(tags[TagsValueColumn], mergeFrom));
            selectKeys.Where(EnforceSecurity(tags, instigator, baseAsset, generate));
            selectKeys.Where(EnforceActiveState(baseAsset));
            // Grouping by ID and AssetType collapses an asset carrying several listed values into
            // one key row. For example, an asset tagged "a" and "b" with list {"a","b"} gives one
            // row.
            selectKeys.GroupBy(tags[TagsIdColumn]);
            selectKeys.GroupBy(baseAsset["AssetType"]);
            var keySet = DeclareKeySet(generate.Alias("Assets"));
            batch.TempTables.Add(keySet);
            var keyInsert = new InsertStatement(selectKeys, keySet);
            keyInsert.Insert(TagsIdColumn, tags[TagsIdColumn]);
            keyInsert.Insert("AssetType", baseAsset["AssetType"]);
            batch.Statements.Add(keyInsert);
            return keySet;
        }

        /// <summary>
        /// The storage form of the key set comes from configuration; any style not matched
        /// explicitly falls through to a temp table.
        /// </summary>
        private static TempTableBase DeclareKeySet(string alias)
        {
            switch (MetaConfiguration.TagKeySetStyle) {
                case MetaConfiguration.KeySetStyles.TableVariable:
                    return DeclareKeySetTableVariable(alias);
                case MetaConfiguration.KeySetStyles.Udtt:
                    return DeclareKeySetUdttVariable(alias);
                case MetaConfiguration.KeySetStyles.TempTable:
                default: 
                    return DeclareKeySetTempTable(alias);
            }
        }

        private static TempTableBase DeclareKeySetTempTable(string alias)
        {
            return DefineKeySetColumns(new TempTable(alias));
        }

        private static TempTableBase DeclareKeySetTableVariable(string alias)
        {
            return DefineKeySetColumns(new TableVariable(alias));
        }

        /// <summary>
        /// Whichever form is chosen, later statements insert into and read columns named ID and
        /// AssetType.
        /// </summary>
        private static InlineDefinedTable DefineKeySetColumns(InlineDefinedTable table)
        {
            table.DefineColumn(TagsIdColumn, System.Data.DbType.Int32, true);
            table.DefineColumn("AssetType", System.Data.DbType.AnsiString).SetOrdinal();
            return table;
        }

        /// <summary>
        /// Depends on a table type existing in the database under this name, with ID and AssetType
        /// columns, since BuildKeySet inserts into those columns.
        /// </summary>
        private static TempTableBase DeclareKeySetUdttVariable(string alias)
        {
            return new UserDefinedTableVariable(alias, "dbo.__keyset_tag_assets");
        }

        /// <summary>
        /// Queues two steps. The first reads the current maximum Audit ID into lastAuditVariable;
        /// the second inserts a new Audit row whose id comes back through auditId, with the UTC
        /// date, instigator and saved reason text.
        /// </summary>
        private static void GenerateAudit(Variable auditId, Variable instigator, Variable lastAuditVariable, Batch batch, AliasGenerator generate, string auditReason)
        {
            var lastAudit = new SimpleSelectStatement();
            // The maximum is read before the insert, so lastAuditVariable holds the latest audit
            // id from before this change.
            var allAudits = lastAudit.From("Audit").SkipLocks();
            lastAudit.Assign(lastAuditVariable, Expression.Max(allAudits[TagsIdColumn]));
            batch.Statements.Add(lastAudit);

            var auditReasonVariable = StringTable.SaveString(batch, auditReason, generate.Alias("changereason"));
            var audit = new InsertStatement("Audit", auditId);
            audit.Insert("ChangeDateUTC", Expression.CurrentDate());
            audit.Insert("ChangedByID", instigator);
            audit.Insert("ChangeReason", auditReasonVariable);

            batch.Statements.Add(audit);
        }

        /// <summary>
        /// Appends the security and active-state terms to an existing WHERE clause, so a row must
        /// pass both in addition to the query's own filters.
        /// </summary>
        private void EnforceSecurityAndActiveState(LogicPredicate tagsSelectWhereClause, FromClause tags, Variable changedBy, AliasGenerator generate)
        {
            var baseAsset = JoinBaseAsset(tags, generate);
            tagsSelectWhereClause.Terms.Add(EnforceSecurity(tags, changedBy, baseAsset, generate));
            tagsSelectWhereClause.Terms.Add(EnforceActiveState(baseAsset));
        }

        /// <summary>
        /// Inner join on ID, so tag rows whose ID has no BaseAsset_Now row drop out of any query
        /// that uses it.
        /// </summary>
        private JoinClause JoinBaseAsset(FromClause tags, AliasGenerator generate)
        {
            var baseAsset = tags.Join(ElviRa.Meta.AssetTables.BaseAsset_Now, generate.Alias("BaseAsset"));
            baseAsset.OnFieldsEqual(TagsIdColumn, TagsIdColumn);
            return baseAsset;
        }

        /// <summary>
        /// An asset counts as active when its state is below Closed, and templates are admitted
        /// whatever their position in the state order.
        /// </summary>
        private static Predicate EnforceActiveState(JoinClause baseAsset)
        {
            return Predicate.Or(
                        Predicate.LessThan(baseAsset["AssetState"], (byte)AssetState.Closed),
                        Predicate.Equal(baseAsset["AssetState"], (byte)AssetState.Template));
        }

        /// <summary>
        /// Builds the update-rights test for the instigator, which needs two conditions. First, the
        /// member's effective ACL rights on the asset's scope must have every bit of the asset
        /// type's UpdateRights set. Second, the default role's PrivilegesMask must have every bit
        /// of the type's UpdatePrivileges set.
        /// </summary>
        private Predicate EnforceSecurity(FromClause tags, Variable changedBy, JoinClause baseAsset, AliasGenerator generate)
        {
            var member = tags.Join(ElviRa.Meta.AssetTables.Member_Now, generate.Alias("Member"));
            // Joined on the instigator value rather than a tag column. Each tag row pairs with
            // that one member, and if the member is missing from Member_Now every row is filtered
            // out.
            member.OnFieldEqual(TagsIdColumn, changedBy);
            var role = member.Join(ElviRa.Meta.AssetTables.Role_Now, generate.Alias("Role"));
            role.OnFieldsEqual(TagsIdColumn, "DefaultRoleID");
            var attributeDefinitions = baseAsset.Join(ElviRa.Meta.AssetTables.AssetType_Now, generate.Alias("AssetType"));
            attributeDefinitions.OnFieldsEqual("Name", "AssetType");
            // Left join with IfNull to zero, so an asset whose scope has no ACL row for the member
            // passes only when its type's UpdateRights is 0.
            var effectiveAcl = baseAsset.LeftJoin(ElviRa.Meta.AssetTables.EffectiveAcl, generate.Alias("EffectiveACL"));
            effectiveAcl.OnFieldsEqual("ScopeID", "SecurityScopeID");
            effectiveAcl.OnFieldEqual("MemberID", changedBy);
            return Predicate.And(
                        Predicate.AllBitsSet(Expression.IfNull(effectiveAcl["RightsMask"], Expression.Zero()), attributeDefinitions["UpdateRights"]),
                        Predicate.AllBitsSet(role["PrivilegesMask"], attributeDefinitions["UpdatePrivileges"]));
        }

        /// <summary>
        /// Ends every open occurrence of the listed values on assets the member may update, through
        /// the same audit, key set, tracked and event steps as Merge, with no insert step.
        /// </summary>
        public void Remove(IEnumerable<string> removeData, string field)
        {

            if (removeData == null)
                throw new ArgumentNullException("removeData");
            var removeFromSet = new List<string>(removeData.Select(m => (DB.Str)m).Where(m => !m.IsNull).Select(m => m.ToString()));
            if (!removeFromSet.Any())
                throw new ArgumentException("removeData");
            CheckPrivilege("ManageTags");
            var gen = AliasGenerator.Create();
            var batch = new Batch();
            var instigatorVariable = batch.InputParameter(gen.Alias("instigator"), DbType.Int32, _loggedinmemberoid.Key);
            var auditIdVariable = batch.OutputParameter(gen.Alias("auditid"), DbType.Int32);
            var lastAuditIdVariable = batch.OutputParameter(gen.Alias("lastAuditId"), DbType.Int32);
            GenerateAudit(auditIdVariable, instigatorVariable, lastAuditIdVariable, batch, gen, RemoveTagReason);
            var keySet = BuildKeySet(removeFromSet, batch, instigatorVariable, gen, field);
            var tracked = AddTrackedTable(batch, gen);
            RemoveOldTags(removeFromSet, null, batch, auditIdVariable, keySet, gen, field, tracked);
            // Colors are removed only for base-asset tags, and only for values no longer open
            // anywhere after the removal queued above.
            if (string.IsNullOrEmpty(field))
                RemoveTagColors(removeFromSet, batch);
            GenerateAssetAudits(keySet, batch, auditIdVariable, gen, tracked);
            var events = BuildEvents(keySet, batch, gen);
            Execute(batch);
            PublishEvents(events.Result, auditIdVariable, lastAuditIdVariable);
        }

        /// <summary>
        /// Returns all search tags in the system
        /// </summary>
        /// <param name="field">Field with empty meaning default of BaseAsset Expects reasonable value or DB will error</param>
        /// <returns>TagResult containing color if selecting the default tags</returns>
        public IDictionary<string, TagResult> GetAllTags(string field)
        {
            var tagTableName = TagTableName(field);
            CheckLoggedIn();
            var gen = AliasGenerator.Create();
            var batch = new Batch();
            var instigatorVariable = batch.InputParameter(gen.Alias("instigator"), DbType.Int32, _loggedinmemberoid.Key);
            var securedTagsSelect = new SimpleSelectStatement();
            var hasFieldFilter = !String.IsNullOrEmpty(field);
            var tags = securedTagsSelect.From(tagTableName, gen.Alias("SecuredTags"));
            securedTagsSelect.Select(tags[TagsValueColumn]);
            securedTagsSelect.Select(Expression.Count(), "Count");
            if (hasFieldFilter) {
                securedTagsSelect.WhereEqual(tags[DefinitionColumn], field);
            }
            securedTagsSelect.WhereIsNull(tags[AuditEndColumn]);
            securedTagsSelect.GroupBy(tags[TagsValueColumn]);
            EnforceSecurityAndActiveState(securedTagsSelect.WhereClause, tags, instigatorVariable, gen);
            // Counts every open row per value, ignoring permissions and asset state; the left join
            // below keeps every value, giving a visible count of 0 where no row passes security.
            var unsecuredTagsSelect = new SimpleSelectStatement();
            var allTags = unsecuredTagsSelect.From(tagTableName, gen.Alias("UnsecuredTags"));
            unsecuredTagsSelect.Select(allTags[TagsValueColumn]);
            unsecuredTagsSelect.Select(Expression.Count(), "Count");
            if (hasFieldFilter) {
                unsecuredTagsSelect.WhereEqual(allTags[DefinitionColumn], field);
            }
            unsecuredTagsSelect.WhereIsNull(allTags[AuditEndColumn]);
            unsecuredTagsSelect.GroupBy(allTags[TagsValueColumn]);
            var combined = new SimpleSelectStatement();
            var unsecuredAllTags = combined.From(unsecuredTagsSelect, gen.Alias("unsecured"));
            var securedAllTags = unsecuredAllTags.LeftJoin(securedTagsSelect, gen.Alias("secured"));
            securedAllTags.OnFieldsEqual(TagsValueColumn, TagsValueColumn);
            combined.Select(unsecuredAllTags[TagsValueColumn]);
            combined.Select(unsecuredAllTags["Count"], "UnsecuredCount");
            combined.Select(Expression.IfNull(securedAllTags["Count"], Expression.Zero()), "SecuredCount");
            if (!hasFieldFilter) {
                var tagColors = unsecuredAllTags.LeftJoin(TagColorTableName);
                tagColors.OnFieldsEqual(TagColumn, TagsValueColumn);
                combined.Select(Expression.IfNull(tagColors[ColorNameColumn], DefaultTagColor), ColorNameColumn);
            }
            else {
                combined.Select(DefaultTagColor, ColorNameColumn); //always default for Non-null Definition Tags
            }
            batch.Statements.Add(combined);
            Execute(batch);
            // One entry per tag value, keyed by the Value column.
            return ProcessCounts(combined.Result);
        }

        /// <summary>
        /// Both callers select a non-null color, either through IfNull or a literal, so the string
        /// casts read a value in every row.
        /// </summary>
        private static IEnumerable<Tag> ConvertDataTableToEnumerable(DataTable table)
        {
            var results = new List<Tag>();
            table.Rows.Cast<DataRow>().ForEach(row =>
                                                   {
                                                       results.Add(new Tag {Value = (string) row[TagsValueColumn], Color = (string) row[ColorNameColumn]});
                                                   });
            return results;
        }

        /// <summary>
        /// Builds the count map from the combined query, with count taken from UnsecuredCount and
        /// visibleCount from SecuredCount. Dictionary.Add throws if two rows carry the same Value
        /// text.
        /// </summary>
        private static IDictionary<string, TagResult> ProcessCounts(DataTable tagDataSet)
        {
            var results = new Dictionary<string, TagResult>();
            tagDataSet.Rows.Cast<DataRow>().ForEach(row =>
                                                        {
                                                            var tag = Convert.ToString(row[TagsValueColumn]);
                                                            var unsecuredCount = Convert.ToInt32(row["UnsecuredCount"]);
                                                            var securedCount = Convert.ToInt32(row["SecuredCount"]);
                                                            var colorName = (string)(row[ColorNameColumn]);
                                                            var tagResult = new TagResult {tag = tag, count = unsecuredCount, visibleCount = securedCount, colorName = colorName};
                                                            results.Add(tag, tagResult);
                                                        });
            return results;
        }

        /// <summary>
        /// Interface for IDictionary returned in IMetaModel.GetTagColors
        /// </summary>
        /// <returns>Dictionary</returns>
        public IDictionary<string, string> GetTagColors(IEnumerable<string> tags)
        {
            CheckLoggedIn();
            // An empty input returns an empty dictionary with no database call; otherwise the tags
            // become an inline vector for the query.
            return tags.Any() ? GetTagColors(VectorOf(tags)) : System.Collections.EmptyDictionary<string, string>.Default;
        }

        /// <summary>
        /// Duplicates are removed first, and values are embedded as literals rather than
        /// parameters.
        /// </summary>
        private static Vector VectorOf(IEnumerable<string> tags)
        {
            var list = Expression.List();
            foreach (var tag in tags.Distinct())
                list.Add(Expression.Literal(tag, DbType.StringFixedLength).DoNotParameterize());
            return new Vector(list);
        }

        /// <summary>
        /// Batch sent to the DB to acquire all Tag String : ColorName Pairs
        /// </summary>
        /// <returns>Dictionary</returns>
        private IDictionary<string, string> GetTagColors(Vector tagVector)
        {
            var selectStatement = new SimpleSelectStatement();
            var tags = selectStatement.From(tagVector, "Tags");
            // Inner join, so tags with no TagColor row are absent from the returned dictionary
            // instead of getting the default color.
            var colors = tags.Join(TagColorTableName);
            colors.OnFieldsEqual(TagColumn, tagVector.FieldName);
            var selectedTag = selectStatement.Select(tags[tagVector.FieldName]);
            var selectedColor = selectStatement.Select(colors[ColorNameColumn]);
            var batch = new Batch { Statements = { selectStatement } };
            Execute(batch);
            // Values are read by the positions the Select calls returned, not by column name.
            var result = selectStatement.Result.Rows.Cast<System.Data.DataRow>().ToDictionary(
                                                                                    row => (string)row[selectedTag.Index],
                                                                                    row => (string)row[selectedColor.Index]);
            return result;
        }

        /// <summary>
        /// Interface for Color update/creation to create new color or update an existing color for a Search Tag
        /// </summary>
        public void UpsertColor(string tag, string colorName)
        {
            // CheckPrivilege also enforces login.
            CheckPrivilege("ManageTags");
            var existTag = new SimpleSelectStatement();
	        var tags = existTag.From(TagsTableName);
            existTag.WhereEqual(tags[TagsValueColumn], tag);
            existTag.WhereIsNull(tags[AuditEndColumn]);
            var update = new UpdateOrInsertStatement(TagColorTableName);
            update.Key(TagColumn, tag);
            update.Update(ColorNameColumn, colorName);
            // The upsert runs only if some open base-asset tag row has this value; otherwise the
            // batch does nothing and no error is raised.
            var ifTagExist = new IfStatement(Predicate.Exists(existTag), update);
            var batch = new Batch { Statements = { ifTagExist } };
            Execute(batch);
        }

        /// <summary>
        /// Interface for removing not existing tags if THEY DO NOT EXIST in TagTableName.
        /// </summary>
        private void RemoveTagColors(IEnumerable<string> tags, Batch batch)
        {
            // Stops early on an empty input, so no DELETE with an empty IN list is queued.
            if (tags.Count() == 0)
                return;
            var existTag = new SimpleSelectStatement();
	        var tagsInTable = existTag.From(TagsTableName);
            existTag.Select(tagsInTable[TagsValueColumn]);
            existTag.Where(Predicate.In(tagsInTable[TagsValueColumn],tags));
            existTag.WhereIsNull(tagsInTable[AuditEndColumn]);
            
            var delete = new DeleteStatement(TagColorTableName);
            // Deletes color rows only for the given values that have no open row left. Because
            // this is queued after RemoveOldTags, the subquery already sees the tags this batch
            // ended, though the value a merge keeps is excluded by Merge.
            delete.Where(Predicate.And(Predicate.NotIn(delete[TagColumn], Expression.Subquery(existTag)), Predicate.In(delete[TagColumn], tags)));
            batch.Statements.Add(delete);
        }

        /// <summary>
        /// A null or empty field selects the base-asset table; any other value selects CustomTag,
        /// where rows are told apart by Definition.
        /// </summary>
        private string TagTableName(string field)
        {
            if (!String.IsNullOrEmpty(field))
            {
                return CustomTagsTableName;
            }
            return TagsTableName;
        }
    }
}
