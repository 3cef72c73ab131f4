/*
 * Computes velocity as summed estimates of closed primary workitems, bucketed into consecutive
 * time periods and optionally split into series by project, status or priority. CalculatePeriods
 * stores the grouping mode, fetches the assets sorted by change date, builds the time periods and
 * walks both in step. Each new period starts as a copy of the previous period's slices, so every
 * series carries forward. CalculateVelocity reduces the ungrouped per-period totals to one number
 * by low, average or high, while CalculateVelocityPerPeriod pads earlier periods so all periods
 * end with the same series in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.EntityStorage;
using ElviRa.Meta;
using ElviRa.Web.Filters;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers.Velocity
{
  public class VelocityCalculator : IVelocityCalculator
  {
    /// <summary>
    /// Meta definitions resolved lazily on first use and shared by every instance.
    /// </summary>
    private static IAssetType _assetType;
    private static IAttributeDefinition _changeDateAttribute;
    private static IAttributeDefinition _estimateAttribute;
    private static IAttributeDefinition _priorityAttribute;
    private static IAttributeDefinition _scopeAttribute;
    private static IAttributeDefinition _statusAttribute;

    /// <summary>
    /// Set at the start of each CalculatePeriods call and read by the grouping properties
    /// throughout that calculation.
    /// </summary>
    private VelocityGroupingMode _groupingMode;

    private readonly IFilterMeta _filterMeta;
    private readonly IDataRetriever _dataRetriever;

    private static IAssetType AssetType
    {
      get { return _assetType ?? (_assetType = Helper.ToAssetType("PrimaryWorkitem")); }
    }

    private static IAttributeDefinition ChangeDateAttribute
    {
      get { return _changeDateAttribute ?? (_changeDateAttribute = AssetType.GetAttributeDefinition("ChangeDate")); }
    }

    private static IAttributeDefinition EstimateAttribute
    {
      get { return _estimateAttribute ?? (_estimateAttribute = AssetType.GetAttributeDefinition("Estimate")); }
    }

    private static IAttributeDefinition ScopeAttribute
    {
      get { return _scopeAttribute ?? (_scopeAttribute = AssetType.GetAttributeDefinition("Scope")); }
    }

    private static IAttributeDefinition StatusAttribute
    {
      get { return _statusAttribute ?? (_statusAttribute = AssetType.GetAttributeDefinition("Status")); }
    }

    private static IAttributeDefinition PriorityAttribute
    {
      get { return _priorityAttribute ?? (_priorityAttribute = AssetType.GetAttributeDefinition("Priority")); }
    }

    /// <summary>
    /// The attribute whose value picks the slice for an asset; null when not grouping. An enum
    /// value outside the four cases throws ArgumentOutOfRangeException.
    /// </summary>
    private IAttributeDefinition GroupingAttribute
    {
      get
      {
        switch (_groupingMode)
        {
          case VelocityGroupingMode.Project:
            return ScopeAttribute;
          case VelocityGroupingMode.Status:
            return StatusAttribute;
          case VelocityGroupingMode.Priority:
            return PriorityAttribute;
          case VelocityGroupingMode.None:
            return null;
          default:
            throw new ArgumentOutOfRangeException();
        }
      }
    }

    /// <summary>
    /// The asset type whose objects form the series; GetListValues queries it to preload status and
    /// priority values.
    /// </summary>
    private IAssetType GroupingAssetType
    {
      get
      {
        switch (_groupingMode)
        {
          case VelocityGroupingMode.Project:
            return Helper.ToAssetType("Scope");
          case VelocityGroupingMode.Status:
            return Helper.ToAssetType("StoryStatus");
          case VelocityGroupingMode.Priority:
            return Helper.ToAssetType("WorkitemPriority");
          case VelocityGroupingMode.None:
            return null;
          default:
            throw new ArgumentOutOfRangeException();
        }
      }
    }

    /// <summary>
    /// Status and priority are fixed lists, so their values are preloaded and appear even when no
    /// asset uses them; project series appear only as assets reference them.
    /// </summary>
    private bool IsListGrouping
    {
      get
      {
        return _groupingMode != VelocityGroupingMode.None && _groupingMode != VelocityGroupingMode.Project;
      }
    }

    /// <summary>
    /// Label for the Oid.Null slice: "None" collects grouped assets with no group value, "Velocity"
    /// is the single series when ungrouped.
    /// </summary>
    private string NullOidName
    {
      get
      {
        if (GroupingAttribute != null)
          return "None";

        return "Velocity";
      }
    }

    public VelocityCalculator(IFilterMeta filterMeta, IDataRetriever dataRetriever)
    {
      _filterMeta = filterMeta;
      _dataRetriever = dataRetriever;
    }

    public double CalculateVelocity(DateTime start, DateTime end, Duration periodLength, VelocityCalculationMode mode, IEnumerable<string> queryApplicators)
    {
      // Forced to ungrouped mode so slice 0 of each period holds that period's total.
      var periods = CalculatePeriods(start, end, periodLength, VelocityGroupingMode.None, queryApplicators);
      double velocity = CalculateVelocityByMode(periods, mode);

      return velocity;
    }

    public double CalculateVelocityByMode(IList<Period> periods, VelocityCalculationMode mode)
    {
      double velocity = 0;

      switch (mode)
      {
        case VelocityCalculationMode.Low:
          // Slice 0 is always the Oid.Null slice created in the first period and copied into later
          // ones. An empty period list makes Min, Average and Max throw InvalidOperationException;
          // a mode not listed leaves velocity at 0. For period totals 5, 8 and 2, Low gives 2,
          // Average 5 and High 8, before rounding.
          velocity = periods.Min(period => period[0].Velocity);
          break;
        case VelocityCalculationMode.Average:
          velocity = periods.Average(period => period[0].Velocity);
          break;
        case VelocityCalculationMode.High:
          velocity = periods.Max(period => period[0].Velocity);
          break;
      }
      
      return CommonRounding.Apply(velocity);
    }

    public IList<Period> CalculateVelocityPerPeriod(DateTime start, DateTime end, Duration periodLength, VelocityGroupingMode groupingMode, IEnumerable<string> queryApplicators)
    {
      var periods = CalculatePeriods(start, end, periodLength, groupingMode, queryApplicators);
      EnsureAllPeriodsHaveEqualSlices(periods);
      return periods;
    }

    /// <summary>
    /// Because each period copies the previous one's slices in order and only appends, every
    /// period's slices are a prefix of the last period's. Missing tail slices are appended with
    /// zero velocity; for example [None, A] becomes [None, A, B] when the last period is [None, A,
    /// B]. The list must hold at least one period or Last throws.
    /// </summary>
    private void EnsureAllPeriodsHaveEqualSlices(IList<Period> periods)
    {
      Period latestPeriod = periods.Last();
      foreach (var period in periods)
      {
        for (int i = period.Count; i < latestPeriod.Count; ++i)
          period.Add(new PeriodSlice(latestPeriod[i].Oid, latestPeriod[i].SeriesName));
      }
    }

    private IList<Period> CalculatePeriods(DateTime start, DateTime end, Duration periodLength, VelocityGroupingMode groupingMode, IEnumerable<string> queryApplicators)
    {
      // Must be set before GetAssets, since the query selection depends on the grouping attribute.
      _groupingMode = groupingMode;
      var allAssets = GetAssets(queryApplicators, start);
      var timePeriods = TimePeriodMaker.MakeTimePeriods(start, end, periodLength);
      var numberPerPeriod = GroupAssetsIntoPeriods(allAssets, timePeriods);

      return numberPerPeriod;
    }

    /// <summary>
    /// One cursor is shared across all periods, which relies on assets arriving sorted by ascending
    /// change date.
    /// </summary>
    private IList<Period> GroupAssetsIntoPeriods(AssetList assets, IEnumerable<TimePeriod> timePeriods)
    {
      var periods = new List<Period>();
      int assetIterator = 0;

      foreach (TimePeriod timePeriod in timePeriods)
      {
        Period period = InitializePeriod(timePeriod, periods);

        // Consumes assets while they fall in [StartDate, EndDate) and stops at the first one
        // outside, leaving it for the next period. With periods ending on days 7 and 14 and assets
        // on days 2, 5 and 9, assets 2 and 5 go to the first period and 9 to the second; assets
        // after the last period end are never added.
        for (; assetIterator < assets.Count; ++assetIterator)
        {
          Asset currentAsset = assets[assetIterator];
          DateTime assetChangeDate = (DateTime) currentAsset.GetAttributeValue(ChangeDateAttribute);
          if (assetChangeDate < timePeriod.StartDate || assetChangeDate >= timePeriod.EndDate)
            break;
          AddToPeriod(currentAsset, period);
        }
      }
      return periods;
    }

    private AssetList GetAssets(IEnumerable<string> queryApplicators, DateTime start)
    {
      IQuery2 query = new Query2(AssetType);
      query.Selection.Add(EstimateAttribute);
      query.Selection.Add(ChangeDateAttribute);
      if (GroupingAttribute != null)
      {
        query.Selection.Add(GroupingAttribute);
        query.Selection.Add(GroupingAttribute.DisplayByAttribute);
      }
      // Only closed items with a change date strictly after start are fetched; the other $
      // variables are bound by whatever context the query runs in.
      query.Filter2.FromToken(
        "AssetState='Closed';Scope=$Scope;ParentAndUp:Theme=$Theme;SuperAndUp:Epic=$Epic;Team=$Team;AssetType=$AssetType;ChangeDate>$StartDate", AssetType);
      query.FilterContext.Add("$StartDate", start);
      // Ascending change-date order is what lets GroupAssetsIntoPeriods advance one cursor through
      // the periods.
      query.OrderBy = query.OrderBy.MajorSort(ChangeDateAttribute, Order.Ascending);

      // Applicators run in order after the base filter; null means none.
      if (queryApplicators != null)
      {
        foreach (string applicatorId in queryApplicators)
        {
          _filterMeta.GetFilterApplicator(applicatorId).ModifyQuery(query);
        }
      }
      var result = _dataRetriever.Retrieve(query);
      return result.Assets;
    }

    private Period InitializePeriod(TimePeriod timePeriod, IList<Period> periods)
    {
      Period period;
      // The first period creates the Oid.Null slice at index 0, which CalculateVelocityByMode
      // reads, and preloads list values after it; each later period copies the previous one's
      // slice identities and names with velocities reset to 0.
      if (periods.Count == 0)
      {
        period = new Period(GetPeriodName(timePeriod)) { new PeriodSlice(Oid.Null, NullOidName) };

        if (IsListGrouping)
          PreLoadPeriodSlices(period);
      }
      else
      {
        period = ClonePeriod(GetPeriodName(timePeriod), periods.Last());
      }

      periods.Add(period);

      return period;
    }

    private string GetPeriodName(TimePeriod timePeriod)
    {
      // The period is named after its end date.
      return new DB.DateTime(timePeriod.EndDate).ToString(-1);
    }

    private void PreLoadPeriodSlices(IList<PeriodSlice> period)
    {
      foreach (Asset asset in GetListValues())
      {
        string assetName = asset.GetAttributeValue(GroupingAssetType.NameAttribute).ToString();
        period.Add(new PeriodSlice(asset.Oid, assetName));
      }
    }

    private Period ClonePeriod(string periodName, Period cloneFrom)
    {
      Period newPeriod = new Period(periodName);
      foreach (PeriodSlice slice in cloneFrom)
        newPeriod.Add(new PeriodSlice(slice.Oid, slice.SeriesName));
      return newPeriod;
    }

    /// <summary>
    /// Fetches the grouping type's values sorted by their default order and narrowed to those
    /// selected in the scope schemes of the default context.
    /// </summary>
    private AssetList GetListValues()
    {
      IAttributeDefinition inactiveAttributeDefinition;
      Helper.GetInactiveAttributeDefinition(GroupingAssetType, out inactiveAttributeDefinition);

      IQuery2 query = new Query2(GroupingAssetType)
              {
                Selection = new AttributeSelection {GroupingAssetType.NameAttribute, GroupingAssetType.IDAttribute, inactiveAttributeDefinition},
                OrderBy = new OrderBy(GroupingAssetType.DefaultOrderByAttribute, Order.Ascending)
              };

      FilterBySchemes(query);

      var result = _dataRetriever.Retrieve(query);
      return result.Assets;
    }

      private void FilterBySchemes(IQuery2 query)
    {
      IFilterResolver filterResolver = ElviRa.Web.Util.Filters.ResolverManager.CreateResolver("Default/Context/Scope", _filterMeta);

      ElviRa.Web.Util.Filters.QueryExtensions.Modify(query, filterResolver, ElviRa.Web.Util.Filters.ModifierManager.Common.List.SelectedInSchemes.Scopes.Include());
    }

    private void AddToPeriod(Asset asset, IList<PeriodSlice> period)
    {
      // Ungrouped assets all go to the Oid.Null slice; grouped ones go by their group oid, and a
      // null group lands in the Oid.Null slice labelled "None".
      var groupingOid = _groupingMode == VelocityGroupingMode.None ? Oid.Null : (Oid) asset.GetAttributeValue(GroupingAttribute);

      PeriodSlice currentSlice =
        period.FirstOrDefault(s => s.Oid == groupingOid);

      // A group seen for the first time gets a new slice named by its display attribute; later
      // periods inherit it through cloning.
      if (currentSlice == null)
      {
        string displayName = groupingOid.IsNull
                               ? NullOidName
                               : asset.GetAttributeValue(GroupingAttribute.DisplayByAttribute).ToString();
        currentSlice = new PeriodSlice(groupingOid, displayName);
        period.Add(currentSlice);
      }

      double estimate;
      // An estimate that cannot be parsed leaves the value at 0, so it adds nothing. A null
      // estimate is treated the same way.
      double.TryParse((asset.GetAttributeValue(EstimateAttribute) ?? string.Empty).ToString(), out estimate);
      
      currentSlice.Velocity += estimate;
    }
  }

  /// <summary>
  /// One series value in a period: the group oid, its display name and the summed estimate.
  /// </summary>
  public class PeriodSlice
  {
    public string SeriesName { get; private set; }
    public double Velocity { get; set; }
    public Oid Oid { get; set; }

    public PeriodSlice(Oid oid, string seriesName)
    {
      Oid = oid;
      SeriesName = seriesName;
    }
  }

  /// <summary>
  /// An ordered list of slices for one time period; every list operation is passed to the private
  /// list, and Name carries the period label.
  /// </summary>
  public class Period : IList<PeriodSlice>
  {
    private List<PeriodSlice> PeriodSlices { get; set; }
    public string Name { get; set; }

    public Period(string name)
    {
      this.Name = name;
      PeriodSlices = new List<PeriodSlice>();
    }

    public IEnumerator<PeriodSlice> GetEnumerator()
    {
      return PeriodSlices.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    public void Add(PeriodSlice item)
    {
      PeriodSlices.Add(item);
    }

    public void Clear()
    {
      PeriodSlices.Clear();
    }

    public bool Contains(PeriodSlice item)
    {
      return PeriodSlices.Contains(item);
    }

    public void CopyTo(PeriodSlice[] array, int arrayIndex)
    {
      PeriodSlices.CopyTo(array, arrayIndex);
    }

    public bool Remove(PeriodSlice item)
    {
      return PeriodSlices.Remove(item);
    }

    public int Count
    {
      get { return PeriodSlices.Count; }
    }

    public bool IsReadOnly
    {
      get { return false; }
    }

    public int IndexOf(PeriodSlice item)
    {
      return PeriodSlices.IndexOf(item);
    }

    public void Insert(int index, PeriodSlice item)
    {
      PeriodSlices.Insert(index, item);
    }

    public void RemoveAt(int index)
    {
      PeriodSlices.RemoveAt(index);
    }

    public PeriodSlice this[int index]
    {
      get { return PeriodSlices[index]; }
      set { PeriodSlices[index] = value; }
    }
  }
}
