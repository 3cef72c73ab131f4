/*
 * Query modifiers that each pair one FilterOperation, reported by Operation, with the criterion
 * that CreateCriterion builds from attribute definitions and a filter value. Value handling comes
 * from the numeric, date, date-range and text base classes, except where a class overrides
 * GetFilterValue. The two date comparison modifiers shift the stored day depending on whether the
 * attribute is an end date.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Querying;

namespace ElviRa.Web.ConfigFilters
{
    public class ExistsQueryModifier : BaseQueryModifier
    {
        public ExistsQueryModifier(IMetaModel meta) : base(meta)
        {
        }

        /// <summary>
        /// Only the first attribute definition is used, and an empty sequence makes First throw
        /// InvalidOperationException.
        /// </summary>
        public override Criterion CreateCriterion(IEnumerable<IAttributeDefinition> attributeDefinitions, object value)
        {
            return new ExistsCriterion(attributeDefinitions.First());
        }

        /// <summary>
        /// An existence check needs no value, so null is returned whatever the filter holds.
        /// </summary>
        public override object GetFilterValue(IAttributeDefinition attributeDefinition, StoredFilter filter)
        {
            return null;
        }

        protected override FilterOperation Operation
        {
            get
            {
                return FilterOperation.Exists;
            }
        }
    }

    public class NotExistsQueryModifier : BaseQueryModifier
    {
        public NotExistsQueryModifier(IMetaModel meta) : base(meta)
        {
        }

        /// <summary>
        /// As with the exists case, only the first definition is used, and an empty sequence
        /// throws.
        /// </summary>
        public override Criterion CreateCriterion(IEnumerable<IAttributeDefinition> attributeDefinitions, object value)
        {
            return new NotExistsCriterion(attributeDefinitions.First());
        }

        public override object GetFilterValue(IAttributeDefinition attributeDefinition, StoredFilter filter)
        {
            return null;
        }

        protected override FilterOperation Operation
        {
            get
            {
                return FilterOperation.NotExists;
            }
        }
    }

    public class NumericIncludeQueryModifier : NumericQueryModifier
    {
        public NumericIncludeQueryModifier(IMetaModel meta) : base(meta)
        {
        }

        /// <summary>
        /// Every attribute definition and the value are passed unchanged to IncludeAnyCriterion.
        /// </summary>
        public override Criterion CreateCriterion(IEnumerable<IAttributeDefinition> attributeDefinitions, object value)
        {
            return new IncludeAnyCriterion(attributeDefinitions, value);
        }

        protected override FilterOperation Operation
        {
            get
            {
                return FilterOperation.Include;
            }
        }
    }

    public class NumericExcludeQueryModifier : NumericQueryModifier
    {
        public NumericExcludeQueryModifier(IMetaModel meta) : base(meta)
        {
        }

        /// <summary>
        /// Every attribute definition is handed to ExcludeAllCriterion, unlike the date exclude,
        /// which keeps only the first.
        /// </summary>
        public override Criterion CreateCriterion(IEnumerable<IAttributeDefinition> attributeDefinitions, object value)
        {
            return new ExcludeAllCriterion(attributeDefinitions, value);
        }

        protected override FilterOperation Operation
        {
            get
            {
                return FilterOperation.Exclude;
            }
        }
    }

    public class NumericGreaterThanModifier : NumericQueryModifier
    {
        public NumericGreaterThanModifier(IMetaModel meta) : base(meta)
        {
        }

        /// <summary>
        /// Uses a strict GreaterThanAny, whereas the date variant uses greater-or-equal with a
        /// shifted date.
        /// </summary>
        public override Criterion CreateCriterion(IEnumerable<IAttributeDefinition> attributeDefinitions, object value)
        {
            return new GreaterThanAny(attributeDefinitions, value);
        }

        protected override FilterOperation Operation
        {
            get
            {
                return FilterOperation.GreaterThan;
            }
        }
    }

    public class NumericLessThanModifier : NumericQueryModifier
    {
        public NumericLessThanModifier(IMetaModel meta) : base(meta)
        {
        }

        public override Criterion CreateCriterion(IEnumerable<IAttributeDefinition> attributeDefinitions, object value)
        {
            return new LessThanAny(attributeDefinitions, value);
        }
        protected override FilterOperation Operation
        {
            get
            {
                return FilterOperation.LessThan;
            }
        }
    }

    public class DateIncludeQueryModifier : DateRangeQueryModifier
    {
        public DateIncludeQueryModifier(IMetaModel meta, IEndDateChecker endDateChecker)
            : base(meta, endDateChecker)
        {
        }

        /// <summary>
        /// The value must be an OperationBasedRangeFilter; any other type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public override Criterion CreateCriterion(IEnumerable<IAttributeDefinition> attributeDefinitions, object value)
        {
            return new IncludeDateCriterion(attributeDefinitions, (OperationBasedRangeFilter)value);
        }

        protected override FilterOperation Operation
        {
            get
            {
                return FilterOperation.Include;
            }
        }
    }

    public class DateExcludeQueryModifier : DateRangeQueryModifier
    {
        public DateExcludeQueryModifier(IMetaModel meta, IEndDateChecker endDateChecker)
            : base(meta, endDateChecker)
        {
        }

        /// <summary>
        /// Only the first attribute definition is used, and the value must be an
        /// OperationBasedRangeFilter.
        /// </summary>
        public override Criterion CreateCriterion(IEnumerable<IAttributeDefinition> attributeDefinitions, object value)
        {
            return new ExcludedRangeCriterion(attributeDefinitions.First(), (OperationBasedRangeFilter)value);
        }

        protected override FilterOperation Operation
        {
            get
            {
                return FilterOperation.Exclude;
            }
        }
    }

    public class DateGreaterThanModifier : DateQueryModifier
    {
        public DateGreaterThanModifier(IMetaModel meta, IEndDateChecker endDateChecker)
            : base(meta, endDateChecker)
        {
        }

        /// <summary>
        /// Greater-or-equal is used together with the shifted date from GetFilterValue, so an
        /// ordinary filter of after day D matches from D+1 onward.
        /// </summary>
        public override Criterion CreateCriterion(IEnumerable<IAttributeDefinition> attributeDefinitions, object value)
        {
            return new GreaterThanOrEqualToAny(attributeDefinitions, value);
        }

        protected override FilterOperation Operation
        {
            get
            {
                return FilterOperation.GreaterThan;
            }
        }

        /// <summary>
        /// The base value must be a DateTime or the cast throws. A stored day D becomes D+1, or D+2
        /// when IsEndDate reports the filter's attribute is an end date.
        /// </summary>
        public override object GetFilterValue(IAttributeDefinition attributeDefinition, StoredFilter filter)
        {
            var date = (System.DateTime)base.GetFilterValue(attributeDefinition, filter);
            return date.AddDays(IsEndDate(filter) ? 2 : 1);
        }
    }

    public class DateLessThanModifier : DateQueryModifier
    {
        public DateLessThanModifier(IMetaModel meta, IEndDateChecker endDateChecker)
            : base(meta, endDateChecker)
        {
        }

        public override Criterion CreateCriterion(IEnumerable<IAttributeDefinition> attributeDefinitions, object value)
        {
            return new LessThanAny(attributeDefinitions, value);
        }

        protected override FilterOperation Operation
        {
            get
            {
                return FilterOperation.LessThan;
            }
        }

        /// <summary>
        /// With the strict LessThanAny, an ordinary filter of before day D stays at D, while for an
        /// end-date attribute it becomes D+1.
        /// </summary>
        public override object GetFilterValue(IAttributeDefinition attributeDefinition, StoredFilter filter)
        {
            var date = (System.DateTime)base.GetFilterValue(attributeDefinition, filter);
            return IsEndDate(filter) ? date.AddDays(1) : date;
        }
    }

    public class TextIncludeQueryModifier : TextQueryModifier
    {
        public TextIncludeQueryModifier(IMetaModel meta)
            : base(meta)
        {
        }

        public override Criterion CreateCriterion(IEnumerable<IAttributeDefinition> attributeDefinitions, object value)
        {
            // All definitions and the value are passed to IncludeAnyCriterion, as in the numeric
            // include.
            return new IncludeAnyCriterion(attributeDefinitions, value);
        }

        protected override FilterOperation Operation
        {
            get
            {
                return FilterOperation.Include;
            }
        }
    }

    public class TextContainsQueryModifier : TextQueryModifier
    {
        public TextContainsQueryModifier(IMetaModel meta)
            : base(meta)
        {
        }

        /// <summary>
        /// Keeps one definition per Name, the first of each group in input order; for example
        /// definitions named A, A and B reduce to A and B.
        /// </summary>
        public override Criterion CreateCriterion(IEnumerable<IAttributeDefinition> attributeDefinitions, object value)
        {
            var distinctAttributeDefinition = attributeDefinitions.GroupBy(a => a.Name).Select(g => g.First());
            return new ContainsCriterion(distinctAttributeDefinition, value);
        }

        protected override FilterOperation Operation
        {
            get
            {
                return FilterOperation.Contains;
            }
        }
    }
}
