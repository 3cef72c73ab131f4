/*
 * Base for loaders that read rows from the enterprise connection and write them to the datamart.
 * GetData builds the subclass's ExtractionSql, runs it, and wraps the resulting reader in a
 * TransformReader. Transform then adds computed columns before the wrapped reader is returned. By
 * default, Transform turns each source column ending in "Oid" into a matching "Key" column.
 * Helpers build foreign key specifications that target Dim tables, and they purge output rows
 * older than a count of recent audits, with a dry-run mode that only counts.
 */
using System.Data;
using System.Linq;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Transform;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Loaders
{
    public abstract class ExtractTransformLoader : TableLoaderBase
    {
        /// <summary>
        /// Used for extraction and for the cutoff lookup in purges; writes go through the datamart
        /// connection held by the base class.
        /// </summary>
        protected readonly EnterpriseConnection ExtractFromConnection;
        protected abstract ParameterizedSql ExtractionSql { get; }

        protected ExtractTransformLoader(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection)
            : base(loadToConnection)
        {
            ExtractFromConnection = extractFromConnection;
        }

        protected ExtractTransformLoader(EnterpriseConnection extractFromConnection, DatamartConnection loadToConnection, string description)
            : base(loadToConnection, description)
        {
            ExtractFromConnection = extractFromConnection;
        }

        /// <summary>
        /// ExtractionSql is read once and logged whole at debug level. Transform runs after the
        /// query returns but before any row is read. The TransformReader is returned rather than
        /// the raw reader, so consumers see the extended columns.
        /// </summary>
        protected override IDataReader GetData()
        {
            var sql = ExtractionSql;
            Log.Debug("Begin Extract");
            Log.Debug(sql);
            var inputReader = ExtractFromConnection.Query(sql);
            Log.Debug("Extraction Complete");
            var outputReader = new TransformReader(inputReader);
            Transform(inputReader, outputReader);
            return outputReader;
        }

        protected virtual void Transform(IDataReader inputReader, TransformReader outputReader)
        {
            TranformOidsToKeys(inputReader, outputReader);
        }

        protected ForeignKeyBuilder ForeignKey
        {
            get { return new ForeignKeyBuilder(OutputTableName); }
        }

        /// <summary>
        /// With "CustomerKey", toIdColumn is "Customer", so the key points from CustomerKey to the
        /// CustomerKey column of Dim.Customer.
        /// </summary>
        protected ForeignKeySpecification ForeignKeyOn(string columnName)
        {
            var toIdColumn = columnName.WithoutEnding("Key");
            return ForeignKey.From(columnName).To(string.Format("Dim.{0}", toIdColumn), toIdColumn + "Key");
        }

        protected void TranformOidsToKeys(IDataReader inputReader, TransformReader outputReader)
        {
            // The suffix check is case-sensitive, so a column named "OwnerOID" is left
            // unconverted.
            foreach (var name in inputReader.GetFieldNames().Where(name => name.EndsWith("Oid")))
            {
                // Drops the last three characters and appends "Key": "OwnerOid" becomes
                // "OwnerKey".
                var toName = name.Remove(name.Length - 3) + "Key";
                Extend(inputReader, outputReader, name, toName);
            }
        }

        // ReSharper disable UnusedParameter.Local
        private void Extend(IDataReader inputReader, TransformReader outputReader, string selectAlias, string outputColumnName)
        {
            // The getter is resolved once per column, before any row is read. The lambda reads the
            // current row's value, which may be null, each time the output column is requested.
            var getValueFromSource = inputReader.ValueGetter<int?>(selectAlias);
            outputReader.Extend(outputColumnName, () => DimensionKeyFieldSpecification.GetKey(getValueFromSource()));
        }
        // ReSharper restore UnusedParameter.Local

        protected long PurgeByAudit(int retentionDays, bool isDryRun)
        {
            // Returns the number of rows counted (dry run) or deleted. When no cutoff is found, as
            // with an empty Audit table, it returns 0 and touches nothing.
            return ExecutePurge(isDryRun, () =>
            {
                var cutoffAudit = GetCutoffAudit(retentionDays);
                if (!cutoffAudit.HasValue) {
                    return 0;
                }
                // Rows whose Audit is below the cutoff are purged; rows at or above it are kept.
                var recordsToBeDeleted = OutputTable.Where("Audit < ?", cutoffAudit.Value);

                if (isDryRun)
                {
                    var recordsToBePurgedCount = recordsToBeDeleted.Count();
                    Log.InfoFormat("\t[Dry Run] Would purge {0} records from {1} (retaining Audit >= {2})", recordsToBePurgedCount, OutputTableName, cutoffAudit.Value);
                    return recordsToBePurgedCount;
                }
                else
                {
                    var recordsPurged = recordsToBeDeleted.Delete();
                    Log.InfoFormat("\tPurged {0} records from {1} (retained Audit >= {2})", recordsPurged, OutputTableName, cutoffAudit.Value);
                    return recordsPurged;
                }
            });
        }

        /// <summary>
        /// Takes the retainedDays highest Audit IDs and returns the lowest of them. With IDs 1 to
        /// 10 and retainedDays 3, the top rows are 10, 9 and 8, so the cutoff is 8 and Audits 1 to
        /// 7 are purged. MIN over no rows gives null.
        /// </summary>
        private int? GetCutoffAudit(int retainedDays)
        {
            return ExtractFromConnection.GetValue<int?>(@"
				SELECT MIN(ID) FROM (
					select top (?) ID from Audit order by ID desc
				) _
			", retainedDays);
        }
    }
}
