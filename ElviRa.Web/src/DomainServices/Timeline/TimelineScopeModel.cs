/*
 * Maps a Scope asset through attribute definitions into a timeline model. The model holds dates,
 * parent links and rolled-up estimate, done and swag sums. It gives every scope an effective end
 * date and prorates a value over any period by day overlap. DateRange does the day counting and
 * intersection that the proration uses.
 */
using System;
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.DomainServices.Timeline
{
    [AssetType("Scope")]
    public class TimelineScopeModel : DTO
    {
        [Column]
        public AssetLinkFieldViewModel Title { get; set; }
        
        [AttributeDefinition("Parent.ID")]
        public string SuperOidToken { get; set; }

        /// <summary>
        /// Ancestor tokens, used to drop matches whose ancestor is also a match.
        /// </summary>
        [AttributeDefinition("ParentAndUp.ID")]
        public IEnumerable<string> ParentList { get; set; }

        [AttributeDefinition()]
        public string Name { get; set; }

        [AttributeDefinition()]
        public DateTime BeginDate { get; set; }

        [AttributeDefinition()]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// When EndDate is null, this stores a default into EndDate and returns it. The default is
        /// today if the scope began before today, otherwise one year after BeginDate. Later reads
        /// then return the stored value.
        /// </summary>
        public DateTime EffectiveEndDate => (EndDate ?? (EndDate = BeginDate < Global.Time.LocalNow.Date ? Global.Time.LocalNow.Date : BeginDate.AddYears(1))) ?? default;

        [AttributeDefinition()]
        public double? TargetSwag { get; set; }
        
        /// <summary>
        /// Counts children with both dates set and an allowed state; above zero marks the item as
        /// having bounded descendants.
        /// </summary>
        [AttributeDefinition("Children[AssetState!=$AssetState;BeginDate;EndDate].@Count")]
        public int BoundedChildrenCount { get; set; }

        /// <summary>
        /// Open and done estimates feed the progress bar in ProjectTimelineData.
        /// </summary>
        [AttributeDefinition("ChildrenMeAndDown[AssetState!='Dead'].Workitems:PrimaryWorkitem[EffectiveAssetState!='Closed'].Estimate.@Sum")]
        public double? OpenEstimate { get; set; }

        [AttributeDefinition("ChildrenMeAndDown[AssetState!='Dead'].Workitems:PrimaryWorkitem[EffectiveAssetState='Closed'].Estimate.@Sum")]
        public double? TotalDone { get; set; }

        /// <summary>
        /// Swag total that feeds the swag velocity series.
        /// </summary>
        [AttributeDefinition("Workitems:Epic[AssetState!='Dead';-SuperAndUp[Scope=$]].Swag.@Sum")]
        public double? TotalSwag { get; set; }

        /// <summary>
        /// Estimate total that feeds the story estimate velocity series.
        /// </summary>
        [AttributeDefinition("ChildrenMeAndDown.Workitems:PrimaryWorkitem[AssetState!='Dead'].Estimate.@Sum")]
        public double? TotalEstimate { get; set; }

        /// <summary>
        /// Built once from BeginDate and EffectiveEndDate; later changes to either date do not
        /// update it.
        /// </summary>
        public DateRange DateRange => _dateRange ?? (_dateRange = new DateRange(BeginDate, EffectiveEndDate));

        private DateRange _dateRange;

        /// <summary>
        /// Returns the share of value that falls in [begin, end), weighted by overlapping days. For
        /// example, a 28-day scope with a value of 14 gives 7 × 14 / 28 = 3.5 for a full week. A
        /// range of zero or fewer days returns 0, which avoids dividing by zero, and a null value
        /// counts as 0.
        /// </summary>
        public double PeriodValue(DateTime begin, DateTime end, double? value)
        {
            if (DateRange.Days <= 0)
                return 0;
            return DateRange.Intercept(begin, end).Days * (value ?? 0.0) / DateRange.Days;
        }

        [AttributeDefinition("IsReadOnly")]
        public bool IsReadOnly { get; set; }
        

    }

    /// <summary>
    /// A date span whose end may be null. Days counts whole days from start to end, excluding the
    /// end, and is 0 when the end is null or before the start.
    /// </summary>
    public class DateRange
    {
        private readonly DateTime _start;
        private readonly DateTime? _end;

        public DateRange(DateTime start, DateTime? end)
        {
            _start = start;
            _end = end;
        }

        /// <summary>
        /// A null end makes the lifted comparison false, so such a range is invalid.
        /// </summary>
        public bool Valid => _start <= _end;

        /// <summary>
        /// Both bounds are inclusive; a null end always gives false.
        /// </summary>
        public bool Contains(DateTime datetime)
        {
            return _start <= datetime && _end >= datetime;
        }

        public int Days => GetDays();

        public DateRange Intercept(DateTime begin, DateTime end)
        {
            return Intercept(new DateRange(begin, end));
        }

        /// <summary>
        /// An invalid receiver or argument is returned unchanged. A range strictly inside the other
        /// is returned whole. Disjoint ranges give an empty range whose end is one day before its
        /// start, so Days is 0. Otherwise the result runs from the later start to the earlier end;
        /// for example, spans covering days 0–28 and 20–40 intersect as 20–28, which is 8 days.
        /// </summary>
        public DateRange Intercept(DateRange range)
        {
            if (!Valid) return this;
            if (!range.Valid) return range;
            if (_start < range._start && _end > range._end)
                return range;
            if (range._start < _start && range._end > _end)
                return this;

            if (range._end < _start)
                return new DateRange(_start, _start.AddDays(-1));
            if (range._start > _end)
                return new DateRange(range._start, range._start.AddDays(-1));

            return new DateRange(_start > range._start ? _start : range._start,
                _end < range._end ? _end : range._end);
        }

        private int GetDays()
        {
            if (_end == null)
                return 0;
            if (_start > _end.Value)
                return 0;
            return (_end.Value - _start).Days;
        }
    }
}
