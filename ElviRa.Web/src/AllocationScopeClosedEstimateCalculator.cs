/*
 * Builds, for each allocation row, one breakdown entry per scope reached through the allocation's
 * asset. Each entry carries the scope's name, its closed flag and a summed estimate of closed
 * workitems done within the budget date range. ModifyQuery adds a subselect that fetches the
 * related scopes together with those three values. Calculate then reads the scopes and those
 * values from the row asset.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Domain.Enumerations;

namespace ElviRa.Web {
    public class AllocationScopeClosedEstimateCalculator : CustomColumnCalculator {

        /// <summary>
        /// Virtual so a subclass can change which quantity is summed; Calculate copies this sum
        /// into both Estimate and AppliedEstimate, so changing it affects both.
        /// </summary>
        protected virtual IAttributeDefinition _workitemSumAttributeDefinition
            => Helper.ToAttributeDefinition("Scope.Workitems:PrimaryWorkitem[EffectiveAssetState='Closed';Estimate;DoneDate>=$BudgetMinChangeDate;DoneDate<=$BudgetMaxChangeDate].Estimate.@Sum");

        private readonly IAttributeDefinition _scopeNameAttributeDefinition
            = Helper.ToAttributeDefinition("Scope.Name");

        private readonly IAttributeDefinition _scopeIsClosedAttributeDefinition
            = Helper.ToAttributeDefinition("Scope.IsClosed");

        private readonly IAttributeDefinition _allocationScopesAttributeDefinition
            = Helper.ToAttributeDefinition("Allocation.Asset:Scope.ChildrenMeAndDown[AssetState!='Dead';EndDate>=$BudgetMinChangeDate]");
        /// <summary>
        /// This will modify the passed in query to select all workitems to do our calculations
        /// </summary>
        /// <param name="query"></param>
        public void ModifyQuery(IQuery2 query) {
            // The subselect is added only when none already has this root token, so a query that
            // already holds the relation is left unchanged.
            if (query.SubSelects.All(s => s.RootRelation.Token != _allocationScopesAttributeDefinition.Token)) {
                IQuery2 allocationScopes = query.SubSelect(_allocationScopesAttributeDefinition);
                allocationScopes.Select(_workitemSumAttributeDefinition);
                allocationScopes.Select(_scopeNameAttributeDefinition);
                allocationScopes.Select(_scopeIsClosedAttributeDefinition);
            }
        }

        /// <summary>
        /// Gets the needed attributes in calculations so we can fetch all data in one call instead one call per asset
        /// </summary>
        /// <returns></returns>
        public AttributeSelection GetNeededAttributes() {
            // Empty because everything Calculate reads comes through the subselect added in
            // ModifyQuery.
            return new AttributeSelection {};
        }

        /// <summary>
        /// This is the main calculate method.
        /// </summary>
        /// <param name="asset">Allocation Row Context</param>
        /// <returns>collection of BudgetClosedEstimateDetailBreakdown objects</returns>
        public object Calculate(Asset asset) {
            List<BudgetClosedEstimateDetailBreakdown> breakdowns = new List<BudgetClosedEstimateDetailBreakdown>();
            AssetList allocationScopes = asset.GetRelatedAssets(_allocationScopesAttributeDefinition);

            foreach (Asset allocationScope in allocationScopes) {
                string scopeName = (string)allocationScope.GetAttributeValue(_scopeNameAttributeDefinition);
                // Name and IsClosed are cast directly, unlike the sum below, which falls back to 0
                // when the value is absent.
                bool isScopeClosed = (bool)allocationScope.GetAttributeValue(_scopeIsClosedAttributeDefinition);
                double scopeSum = allocationScope.GetAttributeValueOrDefault<double>(_workitemSumAttributeDefinition, 0);
                // The scope's Oid token goes into PrimaryWorkitemOid, and a scope sum of 13 gives
                // Estimate 13 and AppliedEstimate 13, because nothing is split here.
                BudgetClosedEstimateDetailBreakdown breakdown = new BudgetClosedEstimateDetailBreakdown {
                    IsClosed = isScopeClosed,
                    Name = scopeName,
                    PrimaryWorkitemOid = allocationScope.Oid.Token,
                    AppliedEstimate = scopeSum,
                    Estimate = scopeSum
                };
                breakdowns.Add(breakdown);
            }
            // An allocation with no related scopes yields an empty list, not null.
            return breakdowns;
        }
    }
}
