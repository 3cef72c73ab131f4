using System.Collections.Generic;
using System.Linq;
using ElviRa.Domain.Enumerations;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web {
    /// <summary>
    /// Report column for a strategic theme allocation row: lists each qualifying closed workitem
    /// and splits its estimate evenly across the themes of the Epic it counts under. Calculate is
    /// per row; _assetWithNonApplicableStrategicThemesList lives on the instance and carries
    /// workitems from themed rows into later rows without a theme.
    /// </summary>
    public class AllocationStrategicThemeClosedEstimateCalculator : CustomColumnCalculator {
        /// <summary>
        /// Closed workitems with an estimate, done inside the budget period, in an applicable
        /// scope, under an Epic that carries an applicable theme. Subclasses swap this and the
        /// other virtual definitions to change the counted asset type.
        /// </summary>
        protected virtual IAttributeDefinition _allBudgetWorkitemsAttributeDefinition
            => Helper.ToAttributeDefinition("Allocation.Asset:StrategicTheme.Epics.SubsAndDown:PrimaryWorkitem[EffectiveAssetState='Closed';Estimate;DoneDate>=$BudgetMinChangeDate;DoneDate<=$BudgetMaxChangeDate;Scope=$BudgetApplicableScopes;SuperAndUp:Epic[StrategicThemes=$BudgetApplicableStrategicThemes]]");

        protected virtual IAttributeDefinition _workitemEstimateAttributeDefinition
            => Helper.ToAttributeDefinition("PrimaryWorkitem.Estimate");

        protected virtual IAttributeDefinition _workitemScopeAttributeDefinition
            => Helper.ToAttributeDefinition("PrimaryWorkitem.Scope");

        protected virtual IAttributeDefinition _workitemNameAttributeDefinition
            => Helper.ToAttributeDefinition("PrimaryWorkitem.Name");

        protected virtual IAttributeDefinition _workitemIsClosedAttributeDefinition
            => Helper.ToAttributeDefinition("PrimaryWorkitem.IsClosed");

        /// <summary>
        /// Will get the Supers of the workitem that have Strategic Theme(s)
        /// </summary>
        protected virtual IAttributeDefinition _workitemSupersWithStrategicThemesAttributeDefinition
            => Helper.ToAttributeDefinition("PrimaryWorkitem.SuperAndUp:Epic[StrategicThemes]");

        /// <summary>
        /// Workitems for the row without a theme: same filters, but only those with no Epic above
        /// them carrying an applicable theme.
        /// </summary>
        protected virtual IAttributeDefinition _workitemNoneAllocationAttributeDefinition
            => Helper.ToAttributeDefinition("Allocation.Budget.Scope.ChildrenMeAndDown[AssetState!='Dead';ParentMeAndUp.ScopeLabels=$BudgetScopeLabel;EndDate;EndDate>=$BudgetMinChangeDate].Workitems:PrimaryWorkitem[EffectiveAssetState='Closed';Estimate;Scope=$BudgetApplicableScopes;DoneDate>=$BudgetMinChangeDate;DoneDate<=$BudgetMaxChangeDate;-SuperAndUp:Epic[StrategicThemes=$BudgetApplicableStrategicThemes]]");

		protected virtual IAttributeDefinition _workitemOrderAttributeDefinition
			=> Helper.ToAttributeDefinition("PrimaryWorkitem.Order");

        /// <summary>
        /// In Points mode, themed rows also collect workitems that have non-applicable themes so
        /// that the row without a theme can pick them up again.
        /// </summary>
        protected virtual BudgetUnitOfMeasure UnitOfMeasure { get; } = BudgetUnitOfMeasure.Points;

        //This is the current StrategicTheme we are processing
        private readonly IAttributeDefinition _allocationStrategicThemeAttribute
            = Helper.ToAttributeDefinition("Allocation.Asset:StrategicTheme");

        private readonly IAttributeDefinition _allocationAssetAttribute
            = Helper.ToAttributeDefinition("Allocation.Asset");

		//Strategic Theme on super
		private readonly IAttributeDefinition _strategicThemesOnSuperAttributeDefinition
			= Helper.ToAttributeDefinition("Epic.StrategicThemes");

		//Subs and downs from super with Strategic Theme
		private readonly IAttributeDefinition _superSubsAndDownAttributeDefinition
			= Helper.ToAttributeDefinition("Epic.SubsAndDown:Epic[StrategicThemes]");

		private readonly IAttributeDefinition _workitemDoneDateAttributeDefinition
            = Helper.ToAttributeDefinition("PrimaryWorkitem.DoneDate");

        //Keep a list of assets that have non-applicable strategic asset so we won't add duplicate for "(Multiple Themes)"
        private AssetList _assetWithNonApplicableStrategicThemesList = new AssetList();

        //Keep track of all Scopes in budget
        private readonly IAttributeDefinition _budgetScopeAndDownAttributeDefinition
            = Helper.ToAttributeDefinition("Allocation.Budget.Scope.ChildrenMeAndDown[AssetState!='Dead';ParentMeAndUp.ScopeLabels=$BudgetScopeLabel;EndDate>=$BudgetMinChangeDate]");

        //All Strategic Themes in Asset
        private readonly IAttributeDefinition _applicableStrategicThemesAttributeDefinition
            = Helper.ToAttributeDefinition("Allocation.Budget.Allocations.Asset:StrategicTheme"); //used both for checking and relating Epics

        /// <summary>
        /// This will modify the passed in query to select all workitems to do our calculations
        /// </summary>
        /// <param name="query"></param>
        public void ModifyQuery(IQuery2 query) {
            //Workitem Data selection (Subselect) for Allocation Row Content
            if (query.SubSelects.All(s => s.RootRelation.Token != _allBudgetWorkitemsAttributeDefinition.Token)) {
                // The token check stops a second subselect being added when another column has
                // already put the same relation on the shared query.
                IQuery2 allBudgetWorkitems = query.SubSelect(_allBudgetWorkitemsAttributeDefinition); //Select the Workitems
                allBudgetWorkitems.Select(_workitemScopeAttributeDefinition);
                allBudgetWorkitems.Select(_workitemDoneDateAttributeDefinition);
                allBudgetWorkitems.Select(_workitemEstimateAttributeDefinition);
                allBudgetWorkitems.Select(_workitemNameAttributeDefinition);
				allBudgetWorkitems.Select(_workitemIsClosedAttributeDefinition);
                allBudgetWorkitems.Select(_workitemOrderAttributeDefinition);

				// Supers, and the themed Epics below them, are fetched here so that
				// GetStrategicThemes works from loaded data and makes no query per workitem.
				IQuery2 workitemSupersWithStrategicThemes = allBudgetWorkitems.SubSelect(_workitemSupersWithStrategicThemesAttributeDefinition);
                workitemSupersWithStrategicThemes.Select(_strategicThemesOnSuperAttributeDefinition);

				IQuery2 superSubsAndDown = workitemSupersWithStrategicThemes.SubSelect(_superSubsAndDownAttributeDefinition);
				superSubsAndDown.Select(_strategicThemesOnSuperAttributeDefinition);
            }

			// Both subselects are needed because Calculate picks one of them per row, depending on
			// whether the allocation has an asset.
			if (query.SubSelects.All(s => s.RootRelation.Token != _workitemNoneAllocationAttributeDefinition.Token)) {
                IQuery2 workitemWithNoneAllocation = query.SubSelect(_workitemNoneAllocationAttributeDefinition); //Select the Workitems
				workitemWithNoneAllocation.Select(_workitemEstimateAttributeDefinition);
				workitemWithNoneAllocation.Select(_workitemNameAttributeDefinition);
				workitemWithNoneAllocation.Select(_workitemIsClosedAttributeDefinition);
				workitemWithNoneAllocation.Select(_workitemScopeAttributeDefinition);
				workitemWithNoneAllocation.Select(_workitemOrderAttributeDefinition);

				IQuery2 workitemSupersWithStrategicThemes = workitemWithNoneAllocation.SubSelect(_workitemSupersWithStrategicThemesAttributeDefinition);
				workitemSupersWithStrategicThemes.Select(_strategicThemesOnSuperAttributeDefinition);

				IQuery2 superSubsAndDown = workitemSupersWithStrategicThemes.SubSelect(_superSubsAndDownAttributeDefinition);
				superSubsAndDown.Select(_strategicThemesOnSuperAttributeDefinition);
            }
        }

        /// <summary>
        /// Gets the needed attributes in calculations so we can fetch all data in one call instead one call per asset
        /// </summary>
        /// <returns></returns>
        public AttributeSelection GetNeededAttributes() {
            AttributeSelection attributeSelection = new AttributeSelection {
                _allocationStrategicThemeAttribute,
                _applicableStrategicThemesAttributeDefinition,
                _budgetScopeAndDownAttributeDefinition,
                _allocationAssetAttribute
            };

            return attributeSelection;
        }

        /// <summary>
        /// This is the main calculate method.
        /// </summary>
        /// <param name="asset">Allocation Row Context</param>
        /// <returns>collection of BudgetClosedEstimateDetailBreakdown objects</returns>
        public object Calculate(Asset asset) {
			List<BudgetClosedEstimateDetailBreakdown> closedEstimateDetailBreakdowns = new List<BudgetClosedEstimateDetailBreakdown>();

            //Have to get *none* workitems if Allocation is null
            bool isNoneRowSegment = asset.GetAttributeValueOrDefault<Oid>(_allocationAssetAttribute, Oid.Null).IsNull;

            //The list of all workitems qualified: Closed, DoneDate in range, has an Estimate and has Budget Scopes
            AssetList allBudgetWorkitems = asset.GetRelatedAssets(!isNoneRowSegment
                ? _allBudgetWorkitemsAttributeDefinition : _workitemNoneAllocationAttributeDefinition);

            // The workitem scope is checked against this list again in Calculate, so work in a
            // scope outside the budget scope tree never counts, even when a relation returns it.
            IEnumerable<Oid> allBudgetScopes = asset.GetAttributeValues(_budgetScopeAndDownAttributeDefinition).Cast<Oid>();
            IEnumerable<Oid> applicableStrategicThemeOids = asset.GetAttributeValues(_applicableStrategicThemesAttributeDefinition).Cast<Oid>();

			//Strategic Theme of current row
			Oid allocationStrategicTheme = asset.GetAttributeValueOrDefault<Oid>(_allocationStrategicThemeAttribute, Oid.Null);

			// Must run before the loop, because GetStrategicThemes adds to the shared list while
			// the loop is running.
			IEnumerable<Asset> workItemsToProcess = GetWorkItemsToProcess(allBudgetWorkitems, allocationStrategicTheme);
			foreach (Asset workItem in workItemsToProcess) {
				Oid workitemScope = workItem.GetAttributeValueOrDefault<Oid>(_workitemScopeAttributeDefinition, Oid.Null);
                if (allBudgetScopes.Contains(workitemScope)) {
					List<Oid> strategicThemes = GetStrategicThemes(workItem, applicableStrategicThemeOids, allocationStrategicTheme, isNoneRowSegment);
					if (strategicThemes != null) {

						int strategicThemeCount = strategicThemes.Count();
						BudgetClosedEstimateDetailBreakdown currentRowValue = GetCurrentRowValue(workItem);
						// Themed row: estimate split evenly across all themes of the Epic.
						// Example: estimate 9 over 3 themes gives 3.
						if (strategicThemeCount > 0 && !allocationStrategicTheme.IsNull) {
							currentRowValue.StrategicThemeCount = strategicThemeCount;
							currentRowValue.AppliedEstimate = currentRowValue.Estimate / strategicThemeCount;
							closedEstimateDetailBreakdowns.Add(currentRowValue);
						} else if (allocationStrategicTheme.IsNull) {
							//Row without a Strategic Theme
							int workitemCountWithNonApplicableThemes = strategicThemes.Where(x => !applicableStrategicThemeOids.Contains(x)).Count();
							currentRowValue.StrategicThemeCount = strategicThemeCount;
							currentRowValue.AppliedEstimate = (strategicThemeCount == 0)
								? currentRowValue.Estimate : (currentRowValue.Estimate / strategicThemeCount) * workitemCountWithNonApplicableThemes;

							closedEstimateDetailBreakdowns.Add(currentRowValue);
						}
					}
                }
            }

			return closedEstimateDetailBreakdowns;
        }

		//IEnumerable since _assetWithNonApplicableStrategicThemesList might get workitems added in prior calculations
		private IEnumerable<Asset> GetWorkItemsToProcess(IEnumerable<Asset> workItems, Oid allocationStrategicTheme) {
			// Workitems remembered from themed rows are merged in, duplicates are removed by Oid
			// token and the result is sorted by Order. The merged list depends on which themed
			// rows ran earlier on this instance.
			if (allocationStrategicTheme.IsNull && UnitOfMeasure == BudgetUnitOfMeasure.Points) {
				return workItems.Concat(_assetWithNonApplicableStrategicThemesList).DistinctOn(x => x.Oid.Token).OrderBy(x => x.GetAttributeValue(_workitemOrderAttributeDefinition));
			}

			return workItems;
		}

		/// <summary>
		/// Decides which strategic themes of the passed in workitem apply to the current row
		/// </summary>
		/// <param name="workItem"></param>
		/// <param name="applicableStrategicThemeOids"></param>
		/// <param name="currentStrategicTheme"></param>
		/// <param name="isNoneRowSegment"></param>
		/// <returns>a list of strategic themes, or null if the workitem should not be added to the collection</returns>
		private List<Oid> GetStrategicThemes(Asset workItem, IEnumerable<Oid> applicableStrategicThemeOids, Oid currentStrategicTheme, bool isNoneRowSegment) {
			// Supers are taken in the order the relation returns them; the first super that
			// matches decides the result.
			AssetList supers = workItem.GetRelatedAssets(_workitemSupersWithStrategicThemesAttributeDefinition);
			//list of Super's Oid we'll hit in order to know if we should add a row, checking for :None segment and a.SubsAndDown:Super
			List<Oid> superOids = supers.Select(s => s.Oid).ToList();

			//Note that we do not check on IsClosed of supers.
			foreach (Asset super in supers) {
				List<Oid> superStrategicThemes = super.GetAttributeValues(_strategicThemesOnSuperAttributeDefinition).Cast<Oid>().ToList();
				int applicableStrategicThemesCount = applicableStrategicThemeOids.Intersect(superStrategicThemes).Count();

				if (isNoneRowSegment || applicableStrategicThemesCount > 0) {

					// True when another themed Epic from this workitem's own super chain sits
					// below this super. The deeper Epic then claims the workitem, so the theme is
					// not counted twice along the chain.
					bool hasSuperWithMatchingStrategicThemeInDownSubs = super.GetRelatedAssets(_superSubsAndDownAttributeDefinition)
						.Any(a => superOids.Contains(a.Oid) && a.GetAttributeValues(_strategicThemesOnSuperAttributeDefinition).Cast<Oid>().Any());

					if (!isNoneRowSegment && UnitOfMeasure == BudgetUnitOfMeasure.Points) {
						//remember workitems whose supers have non-applicable strategic themes
						bool hastSupersWithNonApplicableStrategicThemes = super.GetRelatedAssets(_superSubsAndDownAttributeDefinition)
							.SelectMany(a => a.GetAttributeValues(_strategicThemesOnSuperAttributeDefinition).Cast<Oid>())
							.Except(applicableStrategicThemeOids).Any() || superStrategicThemes.Except(applicableStrategicThemeOids).Any();

						if (hastSupersWithNonApplicableStrategicThemes) {
							// Duplicates are allowed here; they are removed by Oid token in
							// GetWorkItemsToProcess.
							_assetWithNonApplicableStrategicThemesList.Add(workItem);
						}
					}
					
					//Theme and parent's chain of Epics are not duplicated
					if (!isNoneRowSegment && !hasSuperWithMatchingStrategicThemeInDownSubs 
						&& superStrategicThemes.Intersect(applicableStrategicThemeOids).Any() && superStrategicThemes.Contains(currentStrategicTheme)) {
						return superStrategicThemes;
					}
					
					// Row without a theme: counted when the deepest themed super has at least one
					// non-applicable theme.
					if (isNoneRowSegment && !hasSuperWithMatchingStrategicThemeInDownSubs && 
						superStrategicThemes.Where(x => !applicableStrategicThemeOids.Contains(x)).Any()) {
						return superStrategicThemes;
					}
				}
			}

			/*
			 * deal with the scenario where none of the Epics (at least 1 claiming a Subs And Down) contain themes
			 * this case applies only for None segment
			 * scenario where the last claiming Super doesn't have a theme of its own
			 */
			if (isNoneRowSegment && supers.SelectMany(super => super.GetAttributeValues(_strategicThemesOnSuperAttributeDefinition).Cast<Oid>().ToList())
				.Count() == 0) {
				return new List<Oid>();
			}

			// Null means the workitem is left out of this row.
			return null;
        }

        private BudgetClosedEstimateDetailBreakdown GetCurrentRowValue(Asset workitem) {
            // A missing estimate becomes 0, so the splits above give 0 and never throw.
            double estimate = workitem.GetAttributeValueOrDefault<double>(_workitemEstimateAttributeDefinition);
			string name = (string)workitem.GetAttributeValue(_workitemNameAttributeDefinition);
			bool isClosed = (bool)workitem.GetAttributeValue(_workitemIsClosedAttributeDefinition);

			return new BudgetClosedEstimateDetailBreakdown {
                IsClosed = isClosed, Name = name, AppliedEstimate = estimate,
				Estimate = workitem.GetAttributeValueOrDefault<double>(_workitemEstimateAttributeDefinition), PrimaryWorkitemOid = workitem.Oid.Token
			};
        }
    }
}
