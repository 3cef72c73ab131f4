/*
 * Base for fact slices, each of which is an int column. Subclasses fill it by supplying a select
 * expression and a transform step. GetColumn builds the column with the primary-key flag, hides it
 * in ad hoc, and attaches a backfill provider that delegates to CustomBackfillSql.
 */
using System;
using System.Data;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Transform;

namespace ElviRa.Morpheus.Specifications
{
    public abstract class SliceSpecification : ColumnSpecification
    {
	    public readonly string ColumnName;
	    /// <summary>
	    /// A mutable field whose value is copied into the column when GetColumn runs, so it must be
	    /// set before then.
	    /// </summary>
	    public bool IsInPrimaryKey;
	    public Func<string, string, string> CustomBackfillSql;

	    public abstract string SelectExpression { get; }

	    public abstract void ExtendTransform(IDataReader inputReader, TransformReader outputReader);

        protected SliceSpecification(string columnName, string description, string explanation)
        {
            ColumnName = columnName;
            Description = description;
            Explanation = explanation;
        }

        public Column GetColumn()
        {
            // The backfill provider is passed as a method group, so it reads CustomBackfillSql
            // when it is invoked, not when the column is built.
            return new Column(ColumnName, SqlDbType.Int)
            {
                IsInPrimaryKey = IsInPrimaryKey,
                Explanation = Explanation,
                Description = Description,
                HideInAdHoc = 1,
                BackfillSqlProvider = GetBackfillSql,
            };
        }

        protected virtual string GetBackfillSql(string tableName, string columnName)
        {
            // Returns null when no custom provider has been set.
            return CustomBackfillSql == null ? null : CustomBackfillSql(tableName, columnName);
        }

        protected static string GetApplicableAssetTypes(string assetType)
        {
            // "PrimaryWorkitem" expands to three quoted names. Any other value is quoted with
            // single quotes doubled, so a'b becomes 'a''b', and null becomes ''.
            return assetType == "PrimaryWorkitem" ? "'Story','Defect','TestSet'" : "'" + (assetType ?? string.Empty).Replace("'", "''") + "'";
        }

        public virtual ParameterizedSql JoinClause
        {
            // Null means the slice needs no extra join.
            get { return null; }
        }

        public string Explanation { get; set; }
        public string Description { get; set; }
    }
}
