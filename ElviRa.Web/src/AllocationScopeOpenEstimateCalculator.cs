/*
 * Builds a per-scope breakdown of open estimate for an allocation row, weighting each scope by how
 * far its dates overlap the budget. ModifyQuery adds one subselect over the allocation asset's
 * scopes that carries the work-item estimate sum, the dates, the name and the closed flag.
 * GetNeededAttributes adds the budget dates. Calculate needs rows fetched with both, and turns
 * each scope into one BudgetOpenEstimateDetailBreakdown.
 */
namespace ElviRa.Web
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  public class AllocationScopeOpenEstimateCalculator : CustomColumnCalculator
  {
    readonly IAttributeDefinition _budgetBeginDateAttribute = Helper.ToAttributeDefinition("Allocation.Budget.BeginDate");
    readonly IAttributeDefinition _budgetEndDateAttribute = Helper.ToAttributeDefinition("Allocation.Budget.EndDate");

    readonly IAttributeDefinition _scopeBeginDateAttributeDefinition = Helper.ToAttributeDefinition("Scope.BeginDate");
    readonly IAttributeDefinition _scopeEndDateAttributeDefinition = Helper.ToAttributeDefinition("Scope.EndDate");
    readonly IAttributeDefinition _scopeIsClosedAttributeDefinition = Helper.ToAttributeDefinition("Scope.IsClosed");
    readonly IAttributeDefinition _scopeNameAttributeDefinition = Helper.ToAttributeDefinition("Scope.Name");
    readonly IAttributeDefinition _allocationScopesAttributeDefinition =
      Helper.ToAttributeDefinition("Allocation.Asset:Scope.ChildrenMeAndDown[AssetState!='Dead';EndDate;EndDate>=$BudgetMinChangeDate]");

    /// <summary>
    /// This per-scope value is what gets weighted; it is virtual so the Swag subclass can swap the
    /// summed attribute while every other step is reused.
    /// </summary>
    protected virtual IAttributeDefinition _workitemSumAttributeDefinition
    {
      get { return Helper.ToAttributeDefinition("Scope.Workitems:PrimaryWorkitem[EffectiveAssetState!='Closed';Estimate].Estimate.@Sum"); }
  }

    public void ModifyQuery(IQuery2 query)
    {
      // Matching on the relation token means a repeated call on the same query adds no second
      // scope subselect.
      if (query.SubSelects.All(s => s.RootRelation.Token != _allocationScopesAttributeDefinition.Token)) {
        var subselect = query.SubSelect(_allocationScopesAttributeDefinition);
        subselect.Select(_workitemSumAttributeDefinition);
        subselect.Select(_scopeBeginDateAttributeDefinition);
        subselect.Select(_scopeEndDateAttributeDefinition);
        subselect.Select(_scopeNameAttributeDefinition);
        subselect.Select(_scopeIsClosedAttributeDefinition);
      }
    }

    public AttributeSelection GetNeededAttributes()
    {
      return new AttributeSelection()
      {
        _budgetBeginDateAttribute,
        _budgetEndDateAttribute
      };
    }

    public object Calculate(Asset asset)
    {
      List<BudgetOpenEstimateDetailBreakdown> breakdownList = new List<BudgetOpenEstimateDetailBreakdown>();

      var budgetBeginDate = (DateTime)asset.GetAttributeValue(_budgetBeginDateAttribute);
      var budgetEndDate = (DateTime)asset.GetAttributeValue(_budgetEndDateAttribute);
      var scopesList = asset.GetRelatedAssets(_allocationScopesAttributeDefinition);

      foreach (var scope in scopesList) {
        var scopeName = (string)scope.GetAttributeValue(_scopeNameAttributeDefinition);
        var scopeIsClosed = (bool)scope.GetAttributeValue(_scopeIsClosedAttributeDefinition);
        var scopeEndDate = scope.GetAttributeValueOrDefault<DateTime?>(_scopeEndDateAttributeDefinition);
        var scopeBeginDate = (DateTime)scope.GetAttributeValue(_scopeBeginDateAttributeDefinition);
        // A scope with no matching work items falls back to 0 here.
        var workitemSum = scope.GetAttributeValueOrDefault<double>(_workitemSumAttributeDefinition);
        var scopePercentage = OpenBudgetSegmentPercentageOverlap.Calculate(budgetBeginDate, budgetEndDate, scopeBeginDate, scopeEndDate.Value, Global.Time.LocalNow.Date);
        // The applied share is the sum times the overlap fraction; for example, a sum of 40 with
        // an overlap of 0.25 gives 10 and a ProjectPercentage of 25.
        var appliedOpenEstimate = (workitemSum * scopePercentage);

        // Each scope becomes one row. OpenEstimate keeps the unweighted sum, and
        // PrimaryWorkitemOid holds the scope's own token.
        BudgetOpenEstimateDetailBreakdown breakdown = new BudgetOpenEstimateDetailBreakdown
        {
          Name = scopeName,
          IsClosed = scopeIsClosed,
          OpenEstimate = workitemSum,
          PrimaryWorkitemOid = scope.Oid.Token,
          ProjectEndDate = scopeEndDate,
          ProjectPercentage = scopePercentage * 100,
          AppliedOpenEstimate = appliedOpenEstimate
        };

        breakdownList.Add(breakdown);
      }

      // The list is empty when the allocation has no matching scopes, which gives the cell a zero
      // amount and no notice.
      return breakdownList;
    }
  }
}
