/*
 * Specifies the WorkitemStatus dimension from List rows of AssetType StoryStatus, together with
 * Status_Now, and defines two private field types for its team columns. Both read the row's TeamID
 * during the transform and return a not-applicable value when it is null. A status without a team
 * therefore gets not-applicable team values rather than blank ones. The audit columns are hidden
 * from ad hoc use.
 */
using System.Data;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Sql;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class WorkitemStatus : DimensionSpecification
        {
            public WorkitemStatus(Team team)
                : base("WorkitemStatus", "Workitem Status Values")
            {
                SourceTables = new[] { "List", "Status_Now" };
                WhereClause = "where List.AssetType='StoryStatus'";
                AddField(new ListNameFieldSpecification(this));
                AddField(new RankFieldSpecification(this));
                // TeamKey and TeamName use the private specifications below rather than
                // AddRelatedKey and AddRelatedField.
                AddField(new TeamKeySpecification(this, "TeamKey", "TeamID", team)).HideInAdHoc();
                AddField(new TeamNameFieldSpecification(this, "TeamName", "TeamID", team["Name"]));
                // A blank asset state is given the value Active.
                AddAssetState().SetBlankValue("Active");
                AddField(new ReportingCategoryFieldSpecification(this, "ReportingCategory"));

                CreateDate.ExcludedFromAdHoc = true;
                ModifiedDate.ExcludedFromAdHoc = true;
                CreatedByKey.ExcludedFromAdHoc = true;
                ModifiedByKey.ExcludedFromAdHoc = true;

            }
        }

        /// <summary>
        /// A related key that writes the raw TeamID as the key. It returns the not-applicable value
        /// both for a blank row and for a null id.
        /// </summary>
        private class TeamKeySpecification : RelatedKeySpecification
        {
            public TeamKeySpecification(DimensionSpecification dimension, string name, string sourceColumnName, DimensionSpecification relatedDimension)
                : base(dimension, name, sourceColumnName, relatedDimension)
            {}

            public override object GetBlankValue()
            {
                return GetNotApplicableValue();
            }

            public override void ExtendTransform(IDataReader inputReader, Morpheus.Transform.TransformReader outputReader)
            {
                // The getter is built once per transform and called for each row inside the
                // lambda.
                var getOid = inputReader.ValueGetter<int?>(SelectAlias);
                outputReader.Extend(ColumnName, () => GetKey(getOid()));
            }

            private object GetKey(int? oid)
            {
                // The team id itself is returned with no lookup, so oid 12 gives key 12 and null
                // gives the not-applicable value.
                return oid ?? GetNotApplicableValue();
            }
        }

        /// <summary>
        /// A related name field whose blank value, and whose value for a null TeamID, is the team
        /// Name field's not-applicable value.
        /// </summary>
        private class TeamNameFieldSpecification : RelatedFieldSpecification
        {
            public TeamNameFieldSpecification(DimensionSpecification dimension, string name, string sourceColumnName, FieldSpecification relatedField)
                : base(dimension, name, sourceColumnName, relatedField)
            { }

            public override object GetBlankValue()
            {
                // This takes the related team field's not-applicable value, not this field's own.
                return _relatedField.GetNotApplicableValue();
            }

            public override void ExtendTransform(IDataReader inputReader, Morpheus.Transform.TransformReader outputReader)
            {
                var getOid = inputReader.ValueGetter<int?>(SelectAlias);
                // The lookup maps the team dimension's business key to its Name column and is
                // built once per transform.
                var lookupValue = Lookups.GetLookupFrom<int?, object>(RelatedField.TableName, RelatedField.Dimension.BusinessKey.ColumnName, RelatedField.ColumnName);
                outputReader.Extend(ColumnName, () =>
                {
                    var oid = getOid();
                    // A null TeamID returns before the lookup, so the lookup is never called with
                    // null. Otherwise the id is passed through, and 12 returns team 12's name.
                    if (!oid.HasValue) return _relatedField.GetNotApplicableValue();
                    return lookupValue(oid);
                });
            }
        }
    }
}
