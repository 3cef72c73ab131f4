/*
 * Stores a date as an integer date key. The select puts the source column under a _DateFor alias.
 * The transform reads that alias as a DateTime and converts it with DateKey's int conversion,
 * writing -1 when the date is null. Blank and not-applicable values are the distinct sentinels -1
 * and -2.
 */
using System.Data;
using ElviRa.Morpheus.Sql;
using ElviRa.Morpheus.Transform;
using ElviRa.Morpheus.Utility;

namespace ElviRa.Morpheus.Specifications
{
    public class DateKeyFieldSpecification : NativeFieldSpecification
    {
        private readonly string _explanation;

        /// <summary>
        /// The base receives an Int type, size 0 and a null explanation. The explanation is kept
        /// here instead because GetColumn below builds its own column from it.
        /// </summary>
        public DateKeyFieldSpecification(DimensionSpecification dimensionSpecification, string name, string sourceColumn, string explanation)
            : base(dimensionSpecification, name, sourceColumn, SqlDbType.Int, 0, null)
        {
            _explanation = explanation;
        }

        public override Column GetColumn()
        {
            // Uses a plain Column rather than a NullableColumn, since the transform writes -1
            // instead of null for missing dates.
            return new Column(ColumnName, SqlDbType.Int)
            {
                Description = Name,
                Explanation = _explanation,
                ExcludedFromAdHoc = ExcludedFromAdHoc,
                HideInAdHoc = HideAdHocColumn,
            };
        }

        public override string SelectExpression
        {
            get { return Alias + "=" + _sourceColumn; }
        }

        public override void ExtendTransform(IDataReader inputReader, TransformReader outputReader)
        {
            var getDate = inputReader.DateTimeGetter(Alias);
            outputReader.Extend(ColumnName, () =>
                                           {
                                               var date = getDate();
                                               if(!date.HasValue)
                                               {
                                                   // A missing date becomes -1, the same value that
                                                   // GetBlankValue returns.
                                                   return -1;
                                               }
                                               return (int)new DateKey(date.Value);
                                           });
        }

        protected string Alias
        {
            // Prefixing ColumnName keeps the alias distinct from the output column and from other
            // date fields in the same select.
            get { return "_DateFor" + ColumnName; }
        }

        public override object GetBlankValue()
        {
            return -1;
        }

        public override object GetNotApplicableValue()
        {
            return -2;
        }
    }
}
