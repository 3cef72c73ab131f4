/*
 * Specifies the Iteration dimension from the Timebox and BaseAsset tables. A private field type
 * builds a FullName column as schedule name, " : ", iteration name. That field selects only
 * Timebox.ScheduleID, under its own alias. During the row transform it looks up the schedule name
 * for that id and joins it with the row's iteration Name. The other columns cover dates and date
 * keys, target estimate, owner and schedule references, asset state, close data, instigator names
 * and custom fields for Timebox.
 */
using System.Collections.Generic;
using System.Data;
using ElviRa.Morpheus.Specifications;
using ElviRa.Morpheus.Loaders;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Transform;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Loaders
{
    public static partial class Dim
    {
        public class Iteration : DimensionSpecification
        {
            public Iteration(
                ICustomConfiguration customConfig,
                IEnumerable<DimensionSpecification> customListsDimensions,
                Member member,
                Schedule schedule) : base("Iteration")
            {
                // Default this filter to key
                Key.Description = "Filter";
                SourceTables = new[] { "Timebox", "BaseAsset" };

                AddStringField("Name", "BaseAsset.Name");
                // this["Name"] is read here, so Name has to be registered before FullName. The
                // explanation is passed as null.
                AddField(new IterationFullNameFieldSpecification(this, this["Name"], schedule["Name"], null));
                AddDateField("BeginDate", "Timebox.BeginDate");
                AddDateField("EndDate", "Timebox.EndDate");
                AddNativeField("TargetEstimate", "Timebox.TargetEstimate", SqlDbType.Real, 0);

                // The owner name, short name and username all resolve Timebox.OwnerID against the
                // member dimension.
                AddRelatedField("OwnerName", "Timebox.OwnerID", member["Name"]);
                AddRelatedField("OwnerShortName", "Timebox.OwnerID", member["ShortName"]);
                AddRelatedField("OwnerUsername", "Timebox.OwnerID", member["Username"]);
                AddRelatedField("ScheduleName", "Timebox.ScheduleID", schedule["Name"]);
                AddAssetState();

                // ScheduleKey stays visible in ad hoc use, unlike the hidden owner and date keys
                // below it.
                AddRelatedKey("ScheduleKey", "Timebox.ScheduleID", schedule);
                AddDateKeyField("BeginDateKey", "Timebox.BeginDate").HideInAdHoc();
                AddDateKeyField("EndDateKey", "Timebox.EndDate").HideInAdHoc();
                AddRelatedKey("OwnerMemberKey", "Timebox.OwnerID", member).HideInAdHoc();
                AddField(new ClosedDateUTCFieldSpecification(this));
                AddField(new ClosedDateKeyFieldSpecification(this));
                AddField(new ClosedByIDFieldSpecification(this));
                AddRelatedField("ClosedByName", "ClosedAudit.ChangedByID", member["Name"]);

                AddCustomFields(customConfig, customListsDimensions, new[] { "Timebox" });
                AddInstigatorNames(member["Name"]);
            }

            /// <summary>
            /// A column that SQL does not supply directly. The select carries only the schedule id,
            /// and ExtendTransform composes the text for each row. Blank and not-applicable values
            /// are taken from the iteration Name field.
            /// </summary>
            private class IterationFullNameFieldSpecification : FieldSpecification
            {
                private readonly FieldSpecification _iterationNameField;
                private readonly FieldSpecification _relatedField;
                private readonly string _explanation;

                public IterationFullNameFieldSpecification(
                    DimensionSpecification dimension,
                    FieldSpecification iterationNameField,
                    FieldSpecification relatedField, 
                    string explanation)
                    : base(dimension, "FullName")
                {
                    _iterationNameField = iterationNameField;
                    _relatedField = relatedField;
                    _explanation = explanation;
                }

                /// <summary>
                /// With Name FullName this yields _OidForFullName=Timebox.ScheduleID. That is T-SQL
                /// alias-equals-expression syntax, so the id reaches the input reader under that
                /// alias.
                /// </summary>
                public override string SelectExpression
                {
                    get
                    {
                        return SelectAlias + "=Timebox.ScheduleID";
                    }
                }

                /// <summary>
                /// The prefix keeps the alias apart from the FullName output column.
                /// </summary>
                protected string SelectAlias
                {
                    get
                    {
                        return "_OidFor" + Name;
                    }
                }

                public override Column GetColumn()
                {
                    // The composed text is stored in an NVarChar(4000) column, with the
                    // explanation given to the constructor.
                    return new Column(ColumnName, SqlDbType.NVarChar, 4000)
                            {
                                Description = Name.Spaced(),
                                Explanation = _explanation
                            };
                }

                public override void ExtendTransform(IDataReader inputReader, TransformReader outputReader)
                {
                    // The getters and the lookup are built once per transform, and the lambda
                    // below calls them once per row.
                    var getScheduleOid = inputReader.ValueGetter<int?>(SelectAlias);
                    // The lookup maps the schedule dimension's business key to its Name column,
                    // read from that field's table.
                    var getScheduleName = Lookups.GetLookupFrom<int?, string>(_relatedField.TableName,
                        _relatedField.Dimension.BusinessKey.ColumnName, _relatedField.ColumnName);
                    var getIterationName = inputReader.StringGetter(_iterationNameField.ColumnName);

                    // For a schedule named "Cadence A" and an iteration named "Iteration 3", the
                    // value is "Cadence A : Iteration 3". If the lookup returns null, C#
                    // concatenation treats it as empty and gives " : Iteration 3".
                    outputReader.Extend(ColumnName, () => getScheduleName(getScheduleOid()) + " : " + getIterationName());
                }

                /// <summary>
                /// Blank and not-applicable values are both delegated to the iteration Name field.
                /// </summary>
                public override object GetBlankValue()
                {
                    return _iterationNameField.GetBlankValue();
                }

                public override object GetNotApplicableValue()
                {
                    return _iterationNameField.GetNotApplicableValue();
                }
            }
        }
    }
}
