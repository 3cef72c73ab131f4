/*
 * Builds a per-work-item breakdown of open estimate for a strategic-theme allocation row, or for
 * the row whose allocation asset is null. Each item's estimate is split among the themes of an
 * epic above it. ModifyQuery adds two subselects, one per row kind, each bringing work-item fields
 * plus the themed epics above each item and the themed epics below those. Calculate picks the
 * relation for the row kind, drops items outside the budget's scopes, asks GetStrategicThemes
 * which themes share each item, and divides the date-weighted estimate among them. Virtual
 * attribute properties and UnitOfMeasure let the Swag subclass run the same steps over epics.
 */
using ElviRa.Domain.Enumerations;

namespace ElviRa.Web
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Utility.Extensions;

  public class AllocationStrategicThemeOpenEstimateCalculator : CustomColumnCalculator
  {
    /// <summary>
    /// These are the themes of all the budget's allocations; a theme in this list counts as
    /// applicable, and any other theme counts as non-applicable.
    /// </summary>
    private readonly IAttributeDefinition _applicableStrategicThemesAttributeDefinition = 
      Helper.ToAttributeDefinition("Allocation.Budget.Allocations.Asset:StrategicTheme");

    readonly IAttributeDefinition _budgetBeginDateAttribute = Helper.ToAttributeDefinition("Allocation.Budget.BeginDate");
    readonly IAttributeDefinition _budgetEndDateAttribute = Helper.ToAttributeDefinition("Allocation.Budget.EndDate");
    readonly IAttributeDefinition _allocationAssetAttribute = Helper.ToAttributeDefinition("Allocation.Asset");
    readonly IAttributeDefinition _allocationStrategicThemeAttribute = Helper.ToAttributeDefinition("Allocation.Asset:StrategicTheme");

    /// <summary>
    /// Items that feed a theme row; this is virtual so the Swag subclass can point it at epics
    /// instead.
    /// </summary>
    protected virtual IAttributeDefinition _allBudgetWorkitemsAttributeDefinition
    {
      get
      {
        return Helper.ToAttributeDefinition(
          "Allocation.Asset:StrategicTheme.Epics.SubsAndDown:PrimaryWorkitem[EffectiveAssetState!='Closed';Scope.EndDate;Estimate;Scope=$BudgetApplicableScopes;SuperAndUp:Epic[StrategicThemes=$BudgetApplicableStrategicThemes]]");
      }
    }

    readonly IAttributeDefinition _strategicThemesOnSuperAttributeDefinition = Helper.ToAttributeDefinition("Epic.StrategicThemes");
    /// <summary>
    /// Themed epics under a given epic; GetStrategicThemes checks them against the item's own chain
    /// of supers.
    /// </summary>
    readonly IAttributeDefinition _superSubsAndDownAttributeDefinition = Helper.ToAttributeDefinition("Epic.SubsAndDown:Epic[StrategicThemes]");

    /// <summary>
    /// Scopes an item must sit in to be counted; Calculate drops any item whose scope is absent
    /// from this list.
    /// </summary>
    readonly IAttributeDefinition _budgetScopeAndDownAttributeDefinition =
      Helper.ToAttributeDefinition("Allocation.Budget.Scope.ChildrenMeAndDown[AssetState!='Dead';ParentMeAndUp.ScopeLabels=$BudgetScopeLabel;EndDate>=$BudgetMinChangeDate]");


    /// <summary>
    /// Instance state that GetStrategicThemes fills and that GetWorkItemsToProcess merges into
    /// later item lists, so its contents depend on the rows this instance has already calculated.
    /// </summary>
    private AssetList _assetWithNonApplicableStrategicThemesList = new AssetList();

    protected virtual IAttributeDefinition _workitemScopeBeginDateAttributeDefinition
    {
      get { return Helper.ToAttributeDefinition("PrimaryWorkitem.Scope.BeginDate"); }
    }

    protected virtual IAttributeDefinition _workitemScopeEndDateAttributeDefinition
    {
      get { return Helper.ToAttributeDefinition("PrimaryWorkitem.Scope.EndDate"); }
    }

    protected virtual IAttributeDefinition _workitemScopeAttributeDefinition
    {
      get { return Helper.ToAttributeDefinition("PrimaryWorkitem.Scope"); }
    }
    protected virtual IAttributeDefinition _workitemNameAttributeDefinition
    {
      get { return Helper.ToAttributeDefinition("PrimaryWorkitem.Name"); }
    }
    protected virtual IAttributeDefinition _workitemIsClosedAttributeDefinition
    {
      get { return Helper.ToAttributeDefinition("PrimaryWorkitem.IsClosed"); }
    }
    protected virtual IAttributeDefinition _workitemEstimateAttributeDefinition
    {
      get { return Helper.ToAttributeDefinition("PrimaryWorkitem.Estimate"); }
    }
    protected virtual IAttributeDefinition _workitemSupersWithStrategicThemesAttributeDefinition
    {
      get { return Helper.ToAttributeDefinition("PrimaryWorkitem.SuperAndUp:Epic[StrategicThemes]"); }
    }
    protected virtual IAttributeDefinition _workitemNoneAllocationAttributeDefinition
    {
      get
      {
        return
          Helper.ToAttributeDefinition(
            "Allocation.Budget.Scope.ChildrenMeAndDown[AssetState!='Dead';ParentMeAndUp.ScopeLabels=$BudgetScopeLabel;EndDate;EndDate>=$BudgetMinChangeDate].Workitems:PrimaryWorkitem[EffectiveAssetState!='Closed';Scope.EndDate;Estimate;-SuperAndUp:Epic[StrategicThemes=$BudgetApplicableStrategicThemes]]");
      }
    }
    protected virtual IAttributeDefinition _workitemOrderAttributeDefinition
    {
      get { return Helper.ToAttributeDefinition("PrimaryWorkitem.Order"); }
    }
    /// <summary>
    /// This is Points here. Only under Points does GetStrategicThemes record items with
    /// non-applicable themes and GetWorkItemsToProcess merge them back.
    /// </summary>
    protected virtual BudgetUnitOfMeasure UnitOfMeasure
    {
      get { return BudgetUnitOfMeasure.Points; }
    }

    public void ModifyQuery(IQuery2 query)
    {
      // The relation-token guard stops a repeated call from adding a duplicate subselect. The
      // nested subselects bring each item's themed supers and the themed epics below each super,
      // which GetStrategicThemes reads.
      if (query.SubSelects.All(s => s.RootRelation.Token != _allBudgetWorkitemsAttributeDefinition.Token)) {
        var subselect = query.SubSelect(_allBudgetWorkitemsAttributeDefinition);
        subselect.Select(_workitemScopeAttributeDefinition);
        subselect.Select(_workitemScopeBeginDateAttributeDefinition);
        subselect.Select(_workitemScopeEndDateAttributeDefinition);
        subselect.Select(_workitemEstimateAttributeDefinition);
        subselect.Select(_workitemNameAttributeDefinition);
        subselect.Select(_workitemIsClosedAttributeDefinition);
        subselect.Select(_workitemOrderAttributeDefinition);
        var supersWithStrategicThemesSubselect = subselect.SubSelect(_workitemSupersWithStrategicThemesAttributeDefinition);
        supersWithStrategicThemesSubselect.Select(_strategicThemesOnSuperAttributeDefinition);
        var superAndDown = supersWithStrategicThemesSubselect.SubSelect(_superSubsAndDownAttributeDefinition);
        superAndDown.Select(_strategicThemesOnSuperAttributeDefinition);
      }

      // The same shape for the null-row segment; both subselects are added because Calculate
      // chooses the relation row by row.
      if (query.SubSelects.All(s => s.RootRelation.Token != _workitemNoneAllocationAttributeDefinition.Token)) {
        var subselect = query.SubSelect(_workitemNoneAllocationAttributeDefinition);
        subselect.Select(_workitemEstimateAttributeDefinition);
        subselect.Select(_workitemNameAttributeDefinition);
        subselect.Select(_workitemIsClosedAttributeDefinition);
        subselect.Select(_workitemScopeAttributeDefinition);
        subselect.Select(_workitemScopeBeginDateAttributeDefinition);
        subselect.Select(_workitemScopeEndDateAttributeDefinition);
        subselect.Select(_workitemOrderAttributeDefinition);
        var supersWithStrategicThemesSubselect = subselect.SubSelect(_workitemSupersWithStrategicThemesAttributeDefinition);
        supersWithStrategicThemesSubselect.Select(_strategicThemesOnSuperAttributeDefinition);
        var superAndDown = supersWithStrategicThemesSubselect.SubSelect(_superSubsAndDownAttributeDefinition);
        superAndDown.Select(_strategicThemesOnSuperAttributeDefinition);
      }
    }

    public AttributeSelection GetNeededAttributes()
    {
      var attributes = new AttributeSelection()
      {
        _budgetBeginDateAttribute,
        _budgetEndDateAttribute,
        _allocationStrategicThemeAttribute,
        _applicableStrategicThemesAttributeDefinition,
        _budgetScopeAndDownAttributeDefinition,
        _allocationAssetAttribute
      };

      return attributes;
    }

    public object Calculate(Asset asset)
    {
      var breakdownList = new List<BudgetOpenEstimateDetailBreakdown>();
      var budgetBeginDate = (DateTime)asset.GetAttributeValue(_budgetBeginDateAttribute);
      var budgetEndDate = (DateTime)asset.GetAttributeValue(_budgetEndDateAttribute);
      // A null allocation asset marks the null-row segment. That row reads a different work-item
      // set and keeps only the share that belongs to non-applicable themes.
      var isNullRowSegment = asset.GetAttributeValueOrDefault<Oid>(_allocationAssetAttribute, Oid.Null).IsNull;
      var primaryWorkitems = asset.GetRelatedAssets(isNullRowSegment ? _workitemNoneAllocationAttributeDefinition : _allBudgetWorkitemsAttributeDefinition);
      // Both lists are built once, because Contains and Intersect run against them for every item.
      var applicableScopeOids = asset.GetAttributeValues(_budgetScopeAndDownAttributeDefinition).Cast<Oid>().ToList();
      var applicableStrategicThemeOids = asset.GetAttributeValues(_applicableStrategicThemesAttributeDefinition).Cast<Oid>().ToList();

      var allocationStrategicTheme = asset.GetAttributeValueOrDefault<Oid>(_allocationStrategicThemeAttribute, Oid.Null);

      var workItems = GetWorkItemsToProcess(primaryWorkitems, allocationStrategicTheme);

      foreach (var workItem in workItems) {
        var scopeOid = workItem.GetAttributeValueOrDefault<Oid>(_workitemScopeAttributeDefinition, Oid.Null);

        if (applicableScopeOids.Contains(scopeOid)) {
          var strategicThemeList = GetStrategicThemes(workItem, applicableStrategicThemeOids, allocationStrategicTheme, isNullRowSegment);

          // Null means the item does not belong to this row, so it gets no breakdown entry.
          if (strategicThemeList != null) {

            var strategicThemeCount = strategicThemeList.Count();
            var breakdown = GetCurrentRowValue(workItem, budgetBeginDate, budgetEndDate);

            // With an allocation theme, the item gives an equal share to each theme of the
            // deciding epic; for example, an applied value of 6 with 3 themes gives 2. An empty
            // list adds nothing.
            if ((strategicThemeCount > 0) && (!allocationStrategicTheme.IsNull)) {
              breakdown.StrategicThemeCount = strategicThemeCount;
              breakdown.AppliedOpenEstimate = breakdown.AppliedOpenEstimate / strategicThemeCount;
              breakdownList.Add(breakdown);
            }
            else if (allocationStrategicTheme.IsNull) {
              // Without an allocation theme, the item keeps the share of its non-applicable
              // themes: an applied value of 6 with 4 themes, 1 of them non-applicable, gives 6 / 4
              // × 1 = 1.5. An empty list keeps 6 unchanged.
              int otherItemStrategicThemesCount = strategicThemeList.Where(x => !applicableStrategicThemeOids.Contains(x)).Count();
              breakdown.StrategicThemeCount = strategicThemeCount;
              breakdown.AppliedOpenEstimate = (strategicThemeCount != 0) ? breakdown.AppliedOpenEstimate / strategicThemeCount * otherItemStrategicThemesCount : breakdown.AppliedOpenEstimate;
              breakdownList.Add(breakdown);
            }
          }
        }
      }

      return breakdownList;
    }

    private IEnumerable<Asset> GetWorkItemsToProcess(IEnumerable<Asset> workItems, Oid allocationStrategicTheme)
    {
      // For a null allocation theme under Points, merges in the recorded items, drops repeats by
      // Oid token and sorts by Order. OrderBy buffers the whole sequence when Calculate's loop
      // starts, so items recorded during that loop appear only in a later call on this instance.
      if (allocationStrategicTheme.IsNull && UnitOfMeasure == BudgetUnitOfMeasure.Points) {
        return workItems.Concat(_assetWithNonApplicableStrategicThemesList).DistinctOn(x => x.Oid.Token).OrderBy(x => x.GetAttributeValue(_workitemOrderAttributeDefinition));
      }

      return workItems;
    }

    private List<Oid> GetStrategicThemes(Asset workItem, List<Oid> applicableStrategicThemeOids, Oid currentStrategicTheme, bool isNullRowSegment)
    {
      // The Oids of the themed epics above the item let later checks tell which of a super's subs
      // lie on this item's own chain.
      AssetList superAndUpHaveStrategicThemesList = workItem.GetRelatedAssets(_workitemSupersWithStrategicThemesAttributeDefinition);
      List<Oid> superOids = superAndUpHaveStrategicThemesList.Select(s => s.Oid).ToList();

      foreach (Asset super in superAndUpHaveStrategicThemesList) {
        List<Oid> strategicThemeOids = super.GetAttributeValues(_strategicThemesOnSuperAttributeDefinition).Cast<Oid>().ToList();
        int applicableStrategicThemesCount = strategicThemeOids.Intersect(applicableStrategicThemeOids).Count();

        // On a theme row, a super with no applicable theme is passed over; the branch below then
        // runs for every other super.
        if (!isNullRowSegment && applicableStrategicThemesCount == 0) {
          continue;
        }
        else if (isNullRowSegment || applicableStrategicThemesCount > 0) {
          // True when an epic from this item's own themed chain sits among the super's themed
          // subs. Such a super never decides the result, which is left to a themed epic with no
          // themed chain epic beneath it.
          bool hasMixedStrategicThemesInSubsAndDown = super
                                                     .GetRelatedAssets(_superSubsAndDownAttributeDefinition)
                                                     .Any(a => superOids.Contains(a.Oid) && a.GetAttributeValues(_strategicThemesOnSuperAttributeDefinition).Cast<Oid>().Any());

          // On a theme row under Points, records the item when any theme on this super or on its
          // themed subs lies outside the applicable list. GetWorkItemsToProcess merges it in when
          // the allocation theme is null.
          if (!isNullRowSegment && UnitOfMeasure == BudgetUnitOfMeasure.Points) {
            var subAndDowns = super.GetRelatedAssets(_superSubsAndDownAttributeDefinition);
            var subAndDownsStrategicThemes = subAndDowns.SelectMany(a => a.GetAttributeValues(_strategicThemesOnSuperAttributeDefinition).Cast<Oid>());
            var existsSubsAndDownOtherThemes = subAndDownsStrategicThemes.Except(applicableStrategicThemeOids).Any();
            if (existsSubsAndDownOtherThemes || strategicThemeOids.Except(applicableStrategicThemeOids).Any()) {
              _assetWithNonApplicableStrategicThemesList.Add(workItem);
            }
          }

          // A theme row takes the first deciding super that carries the row's own theme, and
          // returns all of that super's themes so Calculate divides by their count.
          if (!isNullRowSegment && !hasMixedStrategicThemesInSubsAndDown) {
            if (strategicThemeOids.Intersect(applicableStrategicThemeOids).Any()) {
              if (strategicThemeOids.Contains(currentStrategicTheme)) {
                return strategicThemeOids;
              }
            }
          }

          // The null-row segment takes the first deciding super that has any non-applicable theme.
          if (isNullRowSegment && !hasMixedStrategicThemesInSubsAndDown) {
            if (strategicThemeOids.Where(x => !applicableStrategicThemeOids.Contains(x)).Any()) {
              return strategicThemeOids;
            }
          }
        }
      }

      // A null-row item whose supers carry no theme at all gets an empty list, which Calculate
      // turns into an undivided estimate. Every other unmatched case returns null, and the item is
      // skipped.
      if (isNullRowSegment && superAndUpHaveStrategicThemesList.SelectMany(super => super.GetAttributeValues(_strategicThemesOnSuperAttributeDefinition).Cast<Oid>().ToList()).Count() == 0) {
        return new List<Oid>();
      }

      return null;
    }

    private BudgetOpenEstimateDetailBreakdown GetCurrentRowValue(Asset workitem, DateTime budgetBeginDate, DateTime budgetEndDate)
    {
      var workitemName = (string)workitem.GetAttributeValue(_workitemNameAttributeDefinition);
      var workitemIsClosed = (bool)workitem.GetAttributeValue(_workitemIsClosedAttributeDefinition);
      var scopeEndDate = workitem.GetAttributeValueOrDefault<DateTime?>(_workitemScopeEndDateAttributeDefinition);
      var scopeBeginDate = (DateTime)workitem.GetAttributeValue(_workitemScopeBeginDateAttributeDefinition);
      // The applied value is the estimate times the budget and scope overlap fraction; for
      // example, an estimate of 8 at 0.75 gives 6 and a ProjectPercentage of 75, and Calculate may
      // divide it further.
      var scopePercentage = OpenBudgetSegmentPercentageOverlap.Calculate(budgetBeginDate, budgetEndDate, scopeBeginDate, scopeEndDate.Value, Global.Time.LocalNow.Date);
      var openEstimate = workitem.GetAttributeValueOrDefault<double>(_workitemEstimateAttributeDefinition);
      var appliedOpenEstimate = openEstimate * scopePercentage;

      return new BudgetOpenEstimateDetailBreakdown
      {
        IsClosed = workitemIsClosed,
        AppliedOpenEstimate = appliedOpenEstimate,
        OpenEstimate = openEstimate,
        ProjectPercentage = scopePercentage * 100,
        PrimaryWorkitemOid = workitem.Oid.Token,
        Name = workitemName,
        ProjectEndDate = scopeEndDate
      };
    }
  }
}
