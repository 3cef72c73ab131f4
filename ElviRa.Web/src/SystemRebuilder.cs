/*
 * Builds or upgrades the application's SQL Server database by queuing named SQL scripts, plus DDL
 * generated from an XSD schema, onto DatabaseBuilder instances and executing them against one
 * DataStore. Both public entry points go through BuildDatabase, and the drop flag decides only
 * whether DropAll.sql is queued. BuildDatabase runs four separate builders in a fixed order: a
 * small untransacted batch, one large batch wrapped in a store transaction by ExecuteTransacted,
 * and then two more untransacted batches. Each script carries a DatabaseBuilder.Phase, and how
 * phases are ordered is left to DatabaseBuilder. Any exception ends the remaining batches, and
 * only the large batch is rolled back.
 */
using System.IO;
using System.Resources;

using ElviRa.Data.Sql2k;
using ElviRa.Domain;
using ElviRa.Meta;
using ElviRa.Profile.Relational;
using ElviRa.Utility;

namespace ElviRa.Web
{
    /// <summary>
    /// Holds no state: every member is static, and each public call builds its own DataStore
    /// through GetNewDataStore, so two calls never share a store or a transaction.
    /// </summary>
    public class SystemRebuilder
    {
        //Initialize clears the data also. Upgrade does not.
        public static void UpgradeDatabase(string connectionString)
        {
            // Passing false keeps DropAll.sql out of the queue; every other script and every batch
            // is the same as in InitializeDatabase.
            BuildDatabase(false, GetNewDataStore(connectionString));
        }

        /// <summary>
        /// Runs the same rebuild as UpgradeDatabase on a freshly created store, but with the drop
        /// flag set.
        /// </summary>
        public static void InitializeDatabase(string connectionString)
        {
            // With true, BuildDatabase also queues Support/DropAll.sql in the dropThingsIfNeeded
            // phase of the transacted batch.
            BuildDatabase(true, GetNewDataStore(connectionString));
        }

        /// <summary>
        /// Runs four batches in sequence. None of them catches exceptions, so a failure in one
        /// batch stops every later batch. If the second, transacted batch fails, ExecuteTransacted
        /// rolls it back and rethrows, and the third and fourth batches never run. If the third or
        /// fourth batch fails, the second batch is already committed and stays in place. The one
        /// store passed in is used by every batch.
        /// </summary>
        private static void BuildDatabase(bool drop, DataStore store)
        {
            // First batch: only the two ignore.* scripts, tagged makingThingsWork, are given to
            // this builder.
            DatabaseBuilder builder = new DatabaseBuilder();

            // Drop legacy Full Text Indexes
            builder.QueueSql(Data.Sql2k.NamespaceInfo.Namespace, "ElviRa.Data.Sql2k", "Sql2k", "ignore.DisableFullTextIndexes.sql",
                DatabaseBuilder.Phase.makingThingsWork);
            // This script comes from the Domain namespace, while the one above comes from
            // Data.Sql2k. Both still share this batch and its single Execute call.
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "ignore.S-29919.DropStringFullTextIndex.sql",
                DatabaseBuilder.Phase.makingThingsWork);
            // Runs without BeginTransaction, before the transaction opened later by
            // ExecuteTransacted. A later rollback therefore does not cover what this batch has
            // already done.
            builder.Execute(store);

            // A fresh builder, so the next Execute call receives only the scripts queued on this
            // new instance and does not re-run the two already executed.
            builder = new DatabaseBuilder();

            // The XSD is loaded by resource name relative to the type Domain.NamespaceInfo. The
            // using block disposes the stream as soon as the generated DDL has been queued, so
            // nothing may read the stream after the block ends.
            using(Stream dataSchedaStream = ResourceLoader.LoadClassStream("DataSchema.xsd", typeof(ElviRa.Domain.NamespaceInfo)))
            {
                // Generated DDL has no resource file of its own, so the third argument supplies
                // the script name DataSchema.sql for it. The DDL is tagged makingThingsWork like
                // most unprefixed scripts.
                builder.QueueSql(DataStore.GenerateSchemaDDL(dataSchedaStream), DatabaseBuilder.Phase.makingThingsWork, "DataSchema.sql");                
            }
            // The only line that depends on the drop flag. DropAll.sql shares the
            // dropThingsIfNeeded phase with the pre.* scripts queued after it.
            if (drop) builder.QueueSql(Data.Sql2k.NamespaceInfo.Namespace, "ElviRa.Data.Sql2k", "Support", "DropAll.sql", DatabaseBuilder.Phase.dropThingsIfNeeded);
            // Throughout this method the file-name prefix matches the phase given: every pre.*
            // script is dropThingsIfNeeded, every post.* is readyDuringRebuild, every schema.* is
            // deployNewStuff, and every misc.* is migratedDataComplete. Domain data.* scripts are
            // needOldSchema, while data.* scripts from Data.Sql2k, Profile and Meta are
            // needOldStuff. Keep to this when adding a script.
            builder.QueueSql(Data.Sql2k.NamespaceInfo.Namespace, "ElviRa.Data.Sql2k", "Sql2k",
                             "pre.Clean.sql", DatabaseBuilder.Phase.dropThingsIfNeeded);
            builder.QueueSql(Data.Sql2k.NamespaceInfo.Namespace, "ElviRa.Data.Sql2k", "Sql2k",
                             "pre.SetOptions.sql", DatabaseBuilder.Phase.dropThingsIfNeeded);
            builder.QueueSql(Data.Sql2k.NamespaceInfo.Namespace, "ElviRa.Data.Sql2k", "Sql2k",
                "pre.Support.sql", DatabaseBuilder.Phase.dropThingsIfNeeded);
            // Queued next to pre.Support.sql but tagged readyDuringRebuild, so the two Support
            // scripts belong to different phases of the same batch.
            builder.QueueSql(Data.Sql2k.NamespaceInfo.Namespace, "ElviRa.Data.Sql2k", "Sql2k",
                "post.Support.sql", DatabaseBuilder.Phase.readyDuringRebuild);

            // Unprefixed scripts such as this one are mostly tagged makingThingsWork. MetaSupport
            // and AuditHorizon use needTempAssets, Asset_Rebuild uses deployNewStuff, and
            // RebuildEffectiveACL and MigrateGridCustomizations use migratedDataComplete.
            builder.QueueSql(Data.Sql2k.NamespaceInfo.Namespace, "ElviRa.Data.Sql2k", "Sql2k",
                "Ranking.sql", DatabaseBuilder.Phase.makingThingsWork);
            // StringStore is split across phases: schema.StringStore.sql in deployNewStuff and
            // StringStore.sql in makingThingsWork. A third script, ignore.StringStore.sql, runs
            // only in the third batch after this transaction commits.
            builder.QueueSql(Data.Sql2k.NamespaceInfo.Namespace, "ElviRa.Data.Sql2k", "Sql2k",
                "schema.StringStore.sql", DatabaseBuilder.Phase.deployNewStuff);
            builder.QueueSql(Data.Sql2k.NamespaceInfo.Namespace, "ElviRa.Data.Sql2k", "Sql2k",
                "StringStore.sql", DatabaseBuilder.Phase.makingThingsWork);
            builder.QueueSql(Data.Sql2k.NamespaceInfo.Namespace, "ElviRa.Data.Sql2k", "Sql2k",
                "Counter.sql", DatabaseBuilder.Phase.makingThingsWork);
            // The Counter data script is tagged needOldStuff, unlike Counter.sql above it, which
            // is tagged makingThingsWork.
            builder.QueueSql(Data.Sql2k.NamespaceInfo.Namespace, "ElviRa.Data.Sql2k", "Sql2k",
                "data.Counter.sql", DatabaseBuilder.Phase.needOldStuff);
            builder.QueueSql(Data.Sql2k.NamespaceInfo.Namespace, "ElviRa.Data.Sql2k", "Sql2k",
                "ParseList.sql", DatabaseBuilder.Phase.makingThingsWork);
            builder.QueueSql(Data.Sql2k.NamespaceInfo.Namespace, "ElviRa.Data.Sql2k", "Sql2k",
                "KeySetTypes.sql", DatabaseBuilder.Phase.makingThingsWork);
            builder.QueueSql(Data.Sql2k.NamespaceInfo.Namespace, "ElviRa.Data.Sql2k", "Sql2k",
                "post.GrantExecute.sql", DatabaseBuilder.Phase.readyDuringRebuild);
            // The file name includes the @ character exactly as written, and the resource is
            // looked up by this string.
            builder.QueueSql(Data.Sql2k.NamespaceInfo.Namespace, "ElviRa.Data.Sql2k", "Sql2k",
                "post.@ExecQueuedSql.sql", DatabaseBuilder.Phase.readyDuringRebuild);

            // From here on the Profile and Meta scripts pass "ElviRa" as the second argument, not
            // a name matching their namespace as the Data.Sql2k and Domain calls do.
            builder.QueueSql(Profile.Relational.NamespaceInfo.Namespace, "ElviRa", "Sql2k",
                "Profile.sql", DatabaseBuilder.Phase.makingThingsWork);
            builder.QueueSql(Profile.Relational.NamespaceInfo.Namespace, "ElviRa", "Sql2k",
                "ProfileCleanup.sql", DatabaseBuilder.Phase.makingThingsWork);
            builder.QueueSql(Profile.Relational.NamespaceInfo.Namespace, "ElviRa", "Sql2k",
                "data.DropLegacyProfile.sql", DatabaseBuilder.Phase.needOldStuff);

            // MetaSupport.sql uses needTempAssets, the only Meta script in that phase; its
            // post.MetaSupport.sql partner follows in readyDuringRebuild.
            builder.QueueSql(Meta.NamespaceInfo.Namespace, "ElviRa", "Sql2k",
                "MetaSupport.sql", DatabaseBuilder.Phase.needTempAssets);
            builder.QueueSql(Meta.NamespaceInfo.Namespace, "ElviRa", "Sql2k",
                "post.MetaSupport.sql", DatabaseBuilder.Phase.readyDuringRebuild);
            builder.QueueSql(Meta.NamespaceInfo.Namespace, "ElviRa", "Sql2k",
                "data.MetaMetaData.sql", DatabaseBuilder.Phase.needOldStuff);
            builder.QueueSql(Meta.NamespaceInfo.Namespace, "ElviRa", "Sql2k",
                "data.RebuildAssetTypeBaseHierarchy.sql", DatabaseBuilder.Phase.needOldStuff);
            builder.QueueSql(Meta.NamespaceInfo.Namespace, "ElviRa", "Sql2k",
                "data.UpdateAssetTypeEffectiveValues.sql", DatabaseBuilder.Phase.needOldStuff);
            builder.QueueSql(Meta.NamespaceInfo.Namespace, "ElviRa", "Sql2k",
                "MetaFunctions.sql", DatabaseBuilder.Phase.makingThingsWork);
            builder.QueueSql(Meta.NamespaceInfo.Namespace, "ElviRa", "Sql2k",
                "WeekdaysBetween.sql", DatabaseBuilder.Phase.makingThingsWork);

            // The Domain group opens with its two dropThingsIfNeeded scripts. Within this group,
            // the queue position of a call does not show its phase, because schema, data, post and
            // unprefixed scripts are interleaved.
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "pre.Upgrade.sql",
                DatabaseBuilder.Phase.dropThingsIfNeeded);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "pre.Upgrade_S-69282.sql",
                DatabaseBuilder.Phase.dropThingsIfNeeded);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "schema.CheckEntity.sql",
                DatabaseBuilder.Phase.deployNewStuff);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "schema.Upgrade.sql",
                DatabaseBuilder.Phase.deployNewStuff);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "schema.Upgrade_CloseWorkitems.sql",
                DatabaseBuilder.Phase.deployNewStuff);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "schema.Upgrade_S-56893.sql",
                DatabaseBuilder.Phase.deployNewStuff);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "schema.Upgrade_S-58558_UpgradePublicationsForRoadmapping.sql",
                DatabaseBuilder.Phase.deployNewStuff);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "schema.WorkitemNumber.sql",
                DatabaseBuilder.Phase.deployNewStuff);
            // This script has no schema. prefix but is tagged deployNewStuff, along with the
            // schema.* scripts around it.
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "Asset_Rebuild.sql",
                DatabaseBuilder.Phase.deployNewStuff);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "schema.~.MigrateAssetAudit.sql",
                DatabaseBuilder.Phase.deployNewStuff);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.ACLs.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.AdministrativeContacts.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "AssetAuditChangedByLast.sql",
                DatabaseBuilder.Phase.makingThingsWork);
            // Pairs with AssetAuditChangedByLast.sql above: the base script is makingThingsWork
            // and this post script is readyDuringRebuild.
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "post.AssetAuditChangedByLast.sql",
                DatabaseBuilder.Phase.readyDuringRebuild);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.Administrator.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.Audit.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.CleanUpOrphanedCapacity.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.ClearCannedMetaRank.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.Concepts.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.ConvertBaseSubscriptionToSubscription.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.ConvertBudgetDurationToEndDate.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.ConvertScheduleScopeToSchedule.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.D-05789.History.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.D-05821.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.D-06829.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.D-07463.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.D-12911.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.D-19309.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.DefaultSchedule.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.FixCustomListRelations.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.List.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.MetaData.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.MorphTopicExpressionsIntoConversations.sql",
                DatabaseBuilder.Phase.needOldSchema);
            // Sits among data.* scripts but is tagged makingThingsWork, so moving a call within
            // the list does not move it between phases.
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "NumberSource.sql",
                DatabaseBuilder.Phase.makingThingsWork);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.PopulateConversationParticipants.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.ProfileAddTerminologyOverrides.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.ProfileFixCustomColumns.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.ProfileMeta.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.QuickOperationDefaults.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.Role.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.S-25231.MorphStoriesIntoEpics.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.S-26639.ConvertWatchEpicSubscriptions.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.S-37903.ClearBlobValueForDeletedAttachments.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.S-56893.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.S-60409.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.S-62221.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.S-63625.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.S-65294.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.Scheme-1-DefaultScheme.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.Scheme-2-AttributeDefinitionVisibility.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.ScopeBeginDateMustPrecedeEndDate.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.SpreadRanks.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.State.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.StoryBoardCustomizations.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.SystemScope.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.TeamRoomPanelPlugin.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.Tracking-Configuration.sql",
                DatabaseBuilder.Phase.needOldSchema);
            // A schema.* script placed among data.* scripts, still tagged deployNewStuff.
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "schema.StoryBoardConfig.sql",
                DatabaseBuilder.Phase.deployNewStuff);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.S-51818.ListColorBackfill.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "post.D-05789.Data.sql",
                DatabaseBuilder.Phase.readyDuringRebuild);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "post.DeleteLegacyEpicWatchSubscriptions.sql",
                DatabaseBuilder.Phase.readyDuringRebuild);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "post.DeleteLinksAttachments.sql",
                DatabaseBuilder.Phase.readyDuringRebuild);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "post.ListCleanup.sql",
                DatabaseBuilder.Phase.readyDuringRebuild);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "post.S-66372.DeleteLegacySavedViews.sql",
                DatabaseBuilder.Phase.readyDuringRebuild);

            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.AddModifiedForTopics.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.SeedAttributeDefinitionVisibility.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.S-59900.Remove_OAuth2.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.S-70882.RemoveDuplicateMoreFilters.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.S-110011.RegressionTestRank.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "KeyResultProgress.sql",
                DatabaseBuilder.Phase.makingThingsWork);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.KeyResultTypeCode.sql",
                DatabaseBuilder.Phase.needOldSchema);
            // The Sql2k.Catalyst, Sql2k.Team and Sql2k.Enterprise folders are all queued
            // unconditionally here; nothing in this method chooses among them. Catalyst and
            // Enterprise share four identical file names, so the folder argument is what tells
            // those scripts apart.
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k.Catalyst", "data.D-07208.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k.Catalyst", "data.SystemScopeDefaultScheduleAssignment.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k.Catalyst", "data.UndeleteAdmin.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k.Catalyst", "data.RestoreAdminRole.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k.Catalyst", "data.UpgradeTeamEditionMembers.sql",
                DatabaseBuilder.Phase.needOldSchema);
            // Team-folder scripts, each tagged needOldSchema like the other Domain data.* scripts.
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k.Team", "data.BacklogProject.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k.Team", "data.DefaultUser.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k.Team", "data.DeleteAdmin.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k.Team", "data.TeamEditionACLs.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k.Team", "data.TeamEditionAssignBacklogProjectOwner.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k.Team", "data.TeamEditionAssignSchedule.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k.Team", "data.TeamEditionListValues.sql",
                DatabaseBuilder.Phase.needOldSchema);
            // Same four file names as the Catalyst calls above, resolved from the Sql2k.Enterprise
            // folder instead.
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k.Enterprise", "data.SystemScopeDefaultScheduleAssignment.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k.Enterprise", "data.UndeleteAdmin.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k.Enterprise", "data.RestoreAdminRole.sql",
                DatabaseBuilder.Phase.needOldSchema);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k.Enterprise", "data.UpgradeTeamEditionMembers.sql",
                DatabaseBuilder.Phase.needOldSchema);

            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.TimeboxAssetState.sql",
                DatabaseBuilder.Phase.needOldSchema);

            // The three OKR migrations are queued in this order, and all three are tagged
            // needOldSchema. They run in this order only if the builder keeps queue order within a
            // phase.
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.S-131046_MigrateOkrCommentToExpression.sql",
                DatabaseBuilder.Phase.needOldSchema);

            // Second of the three S-131046 migrations that the existing comment refers to.
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.S-131046_MigrateOkrToBaseAsset.sql",
                DatabaseBuilder.Phase.needOldSchema);

            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.S-131046_MigrateOkrAssociatedAssets.sql",
                DatabaseBuilder.Phase.needOldSchema);

            // Queued after the three OKR migrations and in the same needOldSchema phase.
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.PopulateOkrRank.sql",
                DatabaseBuilder.Phase.needOldSchema);

            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.Upgrade_S-56259.sql",
                DatabaseBuilder.Phase.needOldSchema);

            // Every script in this run of five is tagged migratedDataComplete, whether or not it
            // carries the misc. prefix.
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "RebuildEffectiveACL.sql",
                DatabaseBuilder.Phase.migratedDataComplete);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "misc.S-42430.sql",
                DatabaseBuilder.Phase.migratedDataComplete);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "misc.S-52794.BackfillStatus.sql",
                DatabaseBuilder.Phase.migratedDataComplete);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "MigrateGridCustomizations.sql",
                DatabaseBuilder.Phase.migratedDataComplete);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "misc.S-66881.BackFillPageIntoSavedView.sql",
                DatabaseBuilder.Phase.migratedDataComplete);

            // Queued late in the list but tagged makingThingsWork, the same phase as
            // DataSchema.sql and the other procedure scripts.
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "Security.Procs.sql", 
                DatabaseBuilder.Phase.makingThingsWork);

            // The schema script is tagged deployNewStuff, and the backfill queued after it is
            // tagged needOldSchema.
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "schema.D-16584.Localization.sql",
                DatabaseBuilder.Phase.deployNewStuff);

            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "data.backfillLocalizationOverridesFromCustomFields.sql",
                DatabaseBuilder.Phase.needOldSchema);

            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "AssetAudit.sql",
                DatabaseBuilder.Phase.makingThingsWork);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "DoneEpic.sql",
                DatabaseBuilder.Phase.makingThingsWork);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "DonePrimaryWorkitem.sql",
                DatabaseBuilder.Phase.makingThingsWork);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "DeprecateSubscriptions.sql",
                DatabaseBuilder.Phase.makingThingsWork);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "WorkitemAllocations.sql",
                DatabaseBuilder.Phase.makingThingsWork);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "StringTracking.sql",
                DatabaseBuilder.Phase.makingThingsWork);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "CustomTableIndexes.sql",
                DatabaseBuilder.Phase.makingThingsWork);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "IndexLocking.sql",
                DatabaseBuilder.Phase.makingThingsWork);

            // The unqualified NamespaceInfo is looked up through the enclosing ElviRa.Web and
            // ElviRa namespaces before the file's using directives, so it is not any of the four
            // qualified NamespaceInfo types used above.
            builder.QueueSql(NamespaceInfo.Namespace, "ElviRa", "Sql2k", "NEventStore.sql",
                DatabaseBuilder.Phase.makingThingsWork);

            builder.QueueSql(NamespaceInfo.Namespace, "ElviRa", "Sql2k", "ActivityStreams.sql",
                DatabaseBuilder.Phase.makingThingsWork);

            // One of only two scripts in the needTempAssets phase, alongside MetaSupport.sql.
            builder.QueueSql(NamespaceInfo.Namespace, "ElviRa", "Sql2k", "AuditHorizon.sql",
                DatabaseBuilder.Phase.needTempAssets);

            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "CreateApplicationForExistingGrants.sql",
                DatabaseBuilder.Phase.makingThingsWork);
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "Login.sql",
                DatabaseBuilder.Phase.makingThingsWork);
            // Executes the whole second batch inside one store transaction. Either every script in
            // it commits, or the transaction is rolled back and the exception rethrown.
            ExecuteTransacted(builder, store);

            // Third batch, run only after the transaction has committed. Both scripts are tagged
            // upgradedDataComplete and run without a transaction.
            builder = new DatabaseBuilder();
            builder.QueueSql(Data.Sql2k.NamespaceInfo.Namespace, "ElviRa.Data.Sql2k", "Sql2k", "ignore.StringStore.sql",
                DatabaseBuilder.Phase.upgradedDataComplete);
            builder.QueueSql(Data.Sql2k.NamespaceInfo.Namespace, "ElviRa.Data.Sql2k", "Sql2k", "ignore.DropRetiredObjects.sql",
                DatabaseBuilder.Phase.upgradedDataComplete);
            // A failure here leaves the second batch committed and skips the fourth batch.
            builder.Execute(store);

            // The fourth batch holds a single upgradedDataComplete script and gets its own builder
            // and Execute call, so it starts only after the third batch has finished.
            builder = new DatabaseBuilder();
            builder.QueueSql(ElviRa.Domain.NamespaceInfo.Namespace, "ElviRa.Domain", "Sql2k", "ignore.SetLegacyCardinalityEstimation.sql", DatabaseBuilder.Phase.upgradedDataComplete);
            builder.Execute(store);
        }

        /// <summary>
        /// Wraps one Execute call in BeginTransaction, then CommitTransaction, with
        /// RollbackTransaction on any exception. The bare throw rethrows the original exception
        /// with its stack intact. If RollbackTransaction itself throws, that exception propagates
        /// in place of the original one.
        /// </summary>
        private static void ExecuteTransacted(DatabaseBuilder builder, DataStore store)
        {
            // Must come before Execute so that every script in the batch runs under this
            // transaction.
            store.BeginTransaction();
            try
            {
                builder.Execute(store);
                // Reached only when Execute returns normally. If CommitTransaction throws, the
                // catch below still runs RollbackTransaction.
                store.CommitTransaction();
            }
            catch
            {
                // The catch has no exception filter, so every exception type leads to a rollback.
                store.RollbackTransaction();
                throw;
            }
        }

        /// <summary>
        /// Builds a new DataStoreFactory on every call and returns the store it creates. Nothing is
        /// cached, which is why UpgradeDatabase and InitializeDatabase each work on a separate
        /// store.
        /// </summary>
        private static DataStore GetNewDataStore(string connectionString)
        {
            // The factory receives the connection string unchanged and a new
            // ThrowingExceptionLogger instance. No validation of the string happens in this class.
            var factory = new DataStoreFactory(connectionString, new ThrowingExceptionLogger());
            return factory.Create();
        }
    }
}
