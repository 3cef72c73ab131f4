/*
 * Turns a stored filter into a query criterion or a query token, and can suggest a value for a new
 * item that satisfies it. A caller can ask each modifier's CanApply whether it handles a filter:
 * the operation must equal the subclass's Operation and, in the typed subclasses, every token must
 * resolve through Meta to the matching attribute type. ModifyQuery and GenerateToken resolve the
 * tokens, coerce the filter's value through GetFilterValue using the first definition, and pass
 * that value to the subclass's CreateCriterion. The date range subclasses override GetFilterValue
 * to return a range object instead of a single date.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Querying;
using ElviRa.Web.Util.Filters;

namespace ElviRa.Web.ConfigFilters
{
    public abstract class BaseQueryModifier : IQueryModifier
    {
        /// <summary>
        /// Metamodel shared by every subclass; each token is resolved through it both when checking
        /// CanApply and when building criteria or suggestions.
        /// </summary>
        protected readonly IMetaModel Meta;

        protected BaseQueryModifier(IMetaModel meta)
        {
            Meta = meta;
        }

        /// <summary>
        /// Matches on the operation alone; the typed subclasses join their type check with
        /// &amp;&amp;, so attribute lookups only run once the operation matches.
        /// </summary>
        public virtual bool CanApply(StoredFilter filter)
        {
            return filter.operation == Operation;
        }

        /// <summary>
        /// The value is coerced using only the first attribute definition, so all tokens in the
        /// filter are expected to share a value type.
        /// </summary>
        public virtual void ModifyQuery(StoredFilter filter, IQuery2 query)
        {
            // Select is deferred, so First below and any enumeration inside CreateCriterion each
            // call GetAttributeDefinition again.
            IEnumerable<IAttributeDefinition> attributeDefinitions = filter.attributeTypeTokens.Select(token => Meta.GetAttributeDefinition(token));
            // With no tokens, First throws InvalidOperationException before any value is coerced.
            object filterValue = GetFilterValue(attributeDefinitions.First(), filter);

            var criterion = CreateCriterion(attributeDefinitions, filterValue);
            criterion.Apply(query);
        }

        /// <summary>
        /// Builds the same criterion as ModifyQuery but only asks it for a token, so the two
        /// methods must stay in step for a token to describe the applied filter.
        /// </summary>
        public virtual string GenerateToken(StoredFilter filter, IQuery2 query)
        {
            IEnumerable<IAttributeDefinition> attributeDefinitions = filter.attributeTypeTokens.Select(token => Meta.GetAttributeDefinition(token));
            object filterValue = GetFilterValue(attributeDefinitions.First(), filter);

            var criterion = CreateCriterion(attributeDefinitions, filterValue);

            return criterion.GenerateToken(query);
        }

        /// <summary>
        /// The value is whatever GetFilterValue returned: a coerced scalar, or a range object for
        /// the date range modifiers.
        /// </summary>
        public abstract Criterion CreateCriterion(IEnumerable<IAttributeDefinition> attributeDefinitions, object value);
        
        /// <summary>
        /// Compared with the stored filter's operation in CanApply; each concrete modifier handles
        /// exactly one operation.
        /// </summary>
        protected abstract FilterOperation Operation { get; }

        /// <summary>
        /// Only one value is allowed; more than one throws. An empty array fails on the index
        /// instead.
        /// </summary>
        public virtual object GetFilterValue(IAttributeDefinition attributeDefinition, StoredFilter filter) 
        {
            if (filter.value.Length > 1)
            {
                throw new System.ArgumentException();
            }

            return attributeDefinition.Coerce(filter.value[0]);
        }

        /// <summary>
        /// The base offers no suggestion; only the numeric and date modifiers override this.
        /// </summary>
        public virtual FilterInitialValuesProvider ProvideInitialValues(StoredFilter filter)
        {
            return FilterInitialValuesProvider.Empty;
        }
    }

    public abstract class NumericQueryModifier : BaseQueryModifier
    {
        protected NumericQueryModifier(IMetaModel meta)
            : base(meta)
        {
        }

        private bool IsNumericFilter(StoredFilter filter)
        {
            // All returns true for an empty token list, so such a filter passes this check and
            // fails later in First.
            bool isNumeric = filter.attributeTypeTokens.All(token => Meta.GetAttributeDefinition(token).AttributeType == AttributeType.Numeric);

            return isNumeric;
        }

        /// <summary>
        /// Every token must be numeric; a single non-numeric token makes the numeric modifiers
        /// reject the filter.
        /// </summary>
        public override bool CanApply(StoredFilter filter)
        {
            return base.CanApply(filter) && IsNumericFilter(filter);
        }

        /// <summary>
        /// Suggests a value for a new item that satisfies the filter, for example 6 for "greater
        /// than 5" and 4 for "less than 5". Read-only attributes get no suggestion.
        /// </summary>
        public override FilterInitialValuesProvider ProvideInitialValues(StoredFilter filter)
        {
            IEnumerable<IAttributeDefinition> attributeDefinitions = filter.attributeTypeTokens.Select(token => Meta.GetAttributeDefinition(token));

            // Only the first token's definition receives the suggested value, even when the filter
            // spans several attributes.
            IAttributeDefinition attributeDefinition = attributeDefinitions.First();

            if (!attributeDefinition.IsReadOnly)
            {
                object filterValue = GetFilterValue(attributeDefinition, filter);
                var ivp = new FilterInitialValuesProvider();

                // Operations not listed here add nothing, yet the new provider is still returned
                // rather than FilterInitialValuesProvider.Empty.
                switch (filter.operation)
                {
                    case FilterOperation.Include:
                    case FilterOperation.GreaterThanOrEqualTo:
                    case FilterOperation.LessThanOrEqualTo:
                        // The filter value itself satisfies equality and inclusive bounds, so a
                        // filter of at least 5 suggests 5.
                        ivp.AddInitialValue(new AssetInitialValue { AttributeDefinition = attributeDefinition, Value = filterValue });
                        break;
                    case FilterOperation.Exclude:
                        // The casts assume Coerce returned a double for numeric attributes;
                        // another boxed type throws InvalidCastException.
                        ivp.AddInitialValue(new AssetInitialValue { AttributeDefinition = attributeDefinition, Value = (double)filterValue - 1.0 });
                        break;
                    case FilterOperation.GreaterThan:
                        ivp.AddInitialValue(new AssetInitialValue { AttributeDefinition = attributeDefinition, Value = (double)filterValue + 1.0 });
                        break;
                    case FilterOperation.LessThan:
                        ivp.AddInitialValue(new AssetInitialValue { AttributeDefinition = attributeDefinition, Value = (double)filterValue - 1.0 });
                        break;
                }

                return ivp;
            }

            return FilterInitialValuesProvider.Empty;
        }
    }

    public abstract class TextQueryModifier : BaseQueryModifier
    {
        protected TextQueryModifier(IMetaModel meta)
            : base(meta)
        {
        }

        private bool IsTextFilter(StoredFilter filter)
        {
            bool isText = filter.attributeTypeTokens.All(token =>
            {
                AttributeType type = Meta.GetAttributeDefinition(token).AttributeType;
                // Text and LongText both count, so one text modifier serves filters mixing the
                // two.
                return type == AttributeType.Text || type == AttributeType.LongText;
            });

            return isText;
        }

        public override bool CanApply(StoredFilter filter)
        {
            return  base.CanApply(filter) && IsTextFilter(filter);
        }
    }

    public abstract class DateQueryModifier : BaseQueryModifier
    {
        /// <summary>
        /// Decides whether a date attribute is treated as an end date, which shifts both range
        /// values and suggestions by a day.
        /// </summary>
        private readonly IEndDateChecker _endDateChecker;

        protected DateQueryModifier(IMetaModel meta, IEndDateChecker endDateChecker)
            : base(meta)
        {
            _endDateChecker = endDateChecker;
        }

        protected bool IsEndDate(StoredFilter filter)
        {
            // Only the first token is checked, so a filter mixing end-date and other date
            // attributes is treated by its first one.
            return _endDateChecker.IsEndDate(filter.attributeTypeTokens.FirstOrDefault());
        }
        
        public override bool CanApply(StoredFilter filter)
        {
            return base.CanApply(filter) && IsDateFilter(filter);
        }

        private bool IsDateFilter(StoredFilter filter)
        {
            // Only Date attributes qualify; a filter mixing a date with any other type is
            // rejected.
            bool isDate = filter.attributeTypeTokens.All(token => Meta.GetAttributeDefinition(token).AttributeType == AttributeType.Date);

            return isDate;
        }

        /// <summary>
        /// Range filters carry two values and give no suggestion.
        /// </summary>
        public override FilterInitialValuesProvider ProvideInitialValues(StoredFilter filter)
        {
            IEnumerable<IAttributeDefinition> attributeDefinitions = filter.attributeTypeTokens.Select(token => Meta.GetAttributeDefinition(token));

            IAttributeDefinition attributeDefinition = attributeDefinitions.First();

            // Range filters are skipped before coercion because they hold two values, which the
            // base GetFilterValue rejects.
            if (!attributeDefinition.IsReadOnly && filter.operation != FilterOperation.Range)
            {
                // Calls base explicitly so the DateRangeQueryModifier override, which returns a
                // range object, is bypassed and the cast to DateTime holds.
                var filterValue = (System.DateTime)base.GetFilterValue(attributeDefinition, filter);
                var ivp = new FilterInitialValuesProvider();

                switch (filter.operation)
                {
                    case FilterOperation.Include:
                    case FilterOperation.GreaterThanOrEqualTo:
                    case FilterOperation.LessThanOrEqualTo:
                        ivp.AddInitialValue(new AssetInitialValue { AttributeDefinition = attributeDefinition, Value = filterValue });
                        break;
                    case FilterOperation.Exclude:
                        // End-date attributes get one extra day here, matching the one-day shift
                        // the date modifiers apply when querying them.
                        ivp.AddInitialValue(new AssetInitialValue { AttributeDefinition = attributeDefinition, Value = filterValue.AddDays(IsEndDate(filter) ? 3 : 2) });
                        break;
                    case FilterOperation.GreaterThan:
                        // For a filter after day D the suggestion is D plus 2 days, or D plus 3
                        // when the first token is an end date.
                        ivp.AddInitialValue(new AssetInitialValue { AttributeDefinition = attributeDefinition, Value = filterValue.AddDays(IsEndDate(filter) ? 3 : 2) });
                        break;
                    case FilterOperation.LessThan:
                        // For a filter before day D the suggestion is D minus 1 day, or D minus 2
                        // for an end date.
                        ivp.AddInitialValue(new AssetInitialValue { AttributeDefinition = attributeDefinition, Value = filterValue.AddDays(IsEndDate(filter) ? -2 : -1) });
                        break;
                }

                return ivp;
            }

            return FilterInitialValuesProvider.Empty;
        }
    }

    public abstract class DateRangeQueryModifier : DateQueryModifier
    {
        protected DateRangeQueryModifier(IMetaModel meta, IEndDateChecker endDateChecker) : base(meta, endDateChecker)
        {
        }

        /// <summary>
        /// A single date becomes a one-day range; for end dates the range moves forward a day.
        /// </summary>
        public override object GetFilterValue(IAttributeDefinition attributeDefinition, StoredFilter filter)
        {
            // The base call keeps the single-value rule and coerces through the first definition
            // before the cast to DateTime.
            object value = base.GetFilterValue(attributeDefinition, filter);
            var date = (System.DateTime)value;

            if (IsEndDate(filter))
            {
                // The shift happens before the range is built, so the whole one-day range moves;
                // for end date D the range is built from D plus 1.
                date = date.AddDays(1);
            }

            // This range object, not a DateTime, is what CreateCriterion in subclasses receives as
            // its value.
            return OperationBasedRangeFilter.CreateOneDayRange(date);
        }
    }

    /// <summary>
    /// Handles the Range operation; inheriting from DateQueryModifier gives it the date type check,
    /// and the inherited ProvideInitialValues returns Empty for Range.
    /// </summary>
    public class DateRangeFilterQueryModifier : DateQueryModifier
    {
        public DateRangeFilterQueryModifier(IMetaModel meta, IEndDateChecker endDateChecker) : base(meta, endDateChecker)
        {
        }

        public override object GetFilterValue(IAttributeDefinition attributeDefinition, StoredFilter filter)
        {
            // Requires at least two values: the first is the start and the second the finish. Any
            // further values are ignored.
            var startDate = (System.DateTime)attributeDefinition.Coerce(filter.value[0]);
            // Unlike DateRangeQueryModifier, no end-date shift is applied, so both bounds are used
            // exactly as coerced.
            var finishDate = (System.DateTime)attributeDefinition.Coerce(filter.value[1]);

            return OperationBasedRangeFilter.CreateRange(startDate, finishDate);
        }

        public override Criterion CreateCriterion(IEnumerable<IAttributeDefinition> attributeDefinitions, object value)
        {
            // Only the first attribute definition is used, so extra tokens in a range filter have
            // no effect on the criterion.
            return new RangeCriterion(attributeDefinitions.First(), (OperationBasedRangeFilter)value);
        }

        protected override FilterOperation Operation
        {
            get
            {
                // CanApply, checked against this value, is the only thing that routes Range
                // filters to this modifier.
                return FilterOperation.Range;
            }
        }
    }
}
