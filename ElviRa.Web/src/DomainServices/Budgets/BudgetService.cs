/*
 * Loads, creates, edits, deletes and reallocates budgets, and builds the card model shown for
 * each. Detail reads run in two passes. The first query fetches the budget with its allocations,
 * strategy and unit of measure. The second fetches the same allocations with the attributes that a
 * pair of open/closed estimate calculators needs, and the calculators' results are summed per
 * allocation into the card. The strategy (Scope or StrategicTheme) and the unit (Points or Swag)
 * decide which calculator pair is used, so the query builder and the converter must make the same
 * choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Domain.Enumerations;
using ElviRa.Utility.Extensions;
using ElviRa.Meta;
using ElviRa.Retrieval;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Budget;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.DomainServices.Budgets {
    /// <summary>
    /// All fields are readonly and set once in the constructor; methods keep no per-call state in
    /// them.
    /// </summary>
    public class BudgetService : IBudgetService {
        private readonly IServices _services;
        private readonly IMetaModel _meta;
        private readonly IAllocationStrategyFactory _allocationStrategyFactory;
        private readonly IDataRetriever _dataRetriever;
        /// <summary>
        /// Eight calculators in open/closed pairs, one pair for each mix of allocation strategy
        /// (Scope or StrategicTheme) and unit (Points or Swag); CreateAllocationQuery and
        /// ConvertBudgetAssetToDto must pick the same pair for a given budget.
        /// </summary>
        private readonly CustomColumnCalculator _openScopeCalculator;
        private readonly CustomColumnCalculator _closedScopeCalculator;
        private readonly CustomColumnCalculator _openSwagScopeCalculator;
        private readonly CustomColumnCalculator _closedSwagScopeCalculator;
        private readonly CustomColumnCalculator _openStrategicThemeCalculator;
        private readonly CustomColumnCalculator _closedStrategicThemeCalculator;
        private readonly CustomColumnCalculator _openSwagStrategicThemeCalculator;
        private readonly CustomColumnCalculator _closedSwagStrategicThemeCalculator;
        private readonly ILocalizer _localizer;
        private readonly ISecurityProvider _securityProvider;
        private readonly IMappingBuilder _mappingBuilder;

        /// <summary>
        /// These properties resolve metadata by name through _meta on every read instead of caching
        /// it in a field; the Budget and Allocation asset types anchor every query and filter built
        /// below.
        /// </summary>
        private IAssetType _budgetAssetType {
            get { return _meta.GetAssetType("Budget"); }
        }

        private IAssetType _allocationAssetType {
            get { return _meta.GetAssetType("Allocation"); }
        }

        private IAttributeDefinition _allocationAttributeDefinition {
            // Top-level allocations of the budget, those without a parent; the converter's
            // actual-estimate loop walks this list.
            get { return _meta.GetAttributeDefinition("Budget.Allocations[-Parent]"); }
        }

        private IAttributeDefinition _highestLevelAllocationsWithEstimatesAttributeDefinition {
            // Allocations picked by the highest-level-with-estimate filter; the converter turns
            // these into the card's planned Allocations list.
            get { return _meta.GetAttributeDefinition("Budget.Allocations[-ParentAndUp[EstimateAmount];EstimateAmount]"); }
        }

        private IAttributeDefinition _nameAttributeDefinition {
            get { return _meta.GetAttributeDefinition("Budget.Name"); }
        }

        private IAttributeDefinition _assetStateAttributeDefinition {
            get { return _meta.GetAttributeDefinition("Budget.AssetState"); }
        }

        private IAttributeDefinition _beginDateAttributeDefinition {
            get { return _meta.GetAttributeDefinition("Budget.BeginDate"); }
        }

        private IAttributeDefinition _endDateAttributeDefinition {
            get { return _meta.GetAttributeDefinition("Budget.EndDate"); }
        }

        private IAttributeDefinition _unitOfMeasureAttributeDefinition {
            get { return _meta.GetAttributeDefinition("Budget.UnitOfMeasure"); }
        }

        private IAttributeDefinition _amountAttributeDefinition {
            get { return _meta.GetAttributeDefinition("Budget.Amount"); }
        }

        private IAttributeDefinition _amountTypeAttributeDefinition {
            get { return _meta.GetAttributeDefinition("Budget.AmountType"); }
        }

        private IAttributeDefinition _currencyTypeAttributeDefinition {
            get { return _meta.GetAttributeDefinition("Budget.CurrencyType"); }
        }

        private IAttributeDefinition _blendedRateAttributeDefinition {
            get { return _meta.GetAttributeDefinition("Budget.BlendedRate"); }
        }

        private IAttributeDefinition _scopeNameAttributeDefinition {
            get { return _meta.GetAttributeDefinition("Budget.Scope.Name"); }
        }

        private IAttributeDefinition _scopeAttributeDefinition {
            get { return _meta.GetAttributeDefinition("Budget.Scope"); }
        }

        private IAttributeDefinition _scopeLabelAttributeDefinition {
            get { return _meta.GetAttributeDefinition("Budget.ScopeLabel"); }
        }

        private IAttributeDefinition _scopeLabelNameAttributeDefinition {
            get { return _meta.GetAttributeDefinition("Budget.ScopeLabel.Name"); }
        }

        private IAttributeDefinition _allocationStrategyAttributeDefinition {
            get { return _meta.GetAttributeDefinition("Budget.AllocationStrategy"); }
        }

        private IAttributeDefinition _budgetSegmentTotalAttributeDefinition {
            // Sums EstimateAmount over allocations that are not Dead and pass the same ParentAndUp
            // filter, giving the card's BudgetSegmentTotal.
            get { return _meta.GetAttributeDefinition("Budget.Allocations[AssetState!='Dead';-ParentAndUp[EstimateAmount]].EstimateAmount.@Sum"); }
        }

        private IAttributeDefinition _allocationNameAttributeDefinition {
            get { return _meta.GetAttributeDefinition("Allocation.Asset:BaseAsset.Name"); }
        }

        private IAttributeDefinition _allocationEstimateAttributeDefinition {
            get { return _meta.GetAttributeDefinition("Allocation.EstimateAmount"); }
        }

        private IAttributeDefinition _allocationScopeBeginDateAttribute {
            get { return _meta.GetAttributeDefinition("Allocation.Asset:Scope.BeginDate"); }
        }

        private IAttributeDefinition _allocationScopeEndDateAttribute {
            get { return _meta.GetAttributeDefinition("Allocation.Asset:Scope.EndDate"); }
        }

        private IAttributeDefinition _allocationAssetAttributeDefinition {
            get { return _meta.GetAttributeDefinition("Allocation.Asset"); }
        }

        private IAttributeDefinition _budgetApplicableScopesAttributeDefinition {
            // Scopes reached through the budget's allocations whose end date is on or after
            // $BudgetMinChangeDate; used for Scope-strategy budgets.
            get { return _meta.GetAttributeDefinition("Budget.Allocations.Asset:Scope[EndDate;EndDate>=$BudgetMinChangeDate]"); }
        }

        private IAttributeDefinition _budgetStrategicThemeApplicableScopesAttributeDefinition {
            // Used for the other strategy: non-Dead scopes at or under the budget's scope whose
            // ancestry carries $BudgetScopeLabel and whose end date is on or after
            // $BudgetMinChangeDate.
            get { return _meta.GetAttributeDefinition("Budget.Scope.ChildrenMeAndDown[AssetState!='Dead';ParentMeAndUp.ScopeLabels=$BudgetScopeLabel;EndDate;EndDate>=$BudgetMinChangeDate]"); }
        }

        private IAttributeDefinition _budgetApplicableStrategicThemesAttributeDefinition {
            get { return _meta.GetAttributeDefinition("Budget.Allocations.Asset:StrategicTheme"); }
        }

        /// <summary>
        /// Each calculator arrives wrapped in MemoizedCalculator&lt;T&gt; and is stored under the
        /// CustomColumnCalculator field type; the parameters map one to one onto the fields by
        /// open/closed, Scope/StrategicTheme and Estimate/Swag.
        /// </summary>
        public BudgetService(IServices services, IMetaModel meta, IAllocationStrategyFactory allocationStrategyFactory, IDataRetriever dataRetriever, MemoizedCalculator<AllocationScopeOpenEstimateCalculator> openScopeScopeCalculator, MemoizedCalculator<AllocationScopeClosedEstimateCalculator> closedScopeScopeCalculator, MemoizedCalculator<AllocationScopeOpenSwagCalculator> openSwagScopeScopeCalculator, MemoizedCalculator<AllocationScopeClosedSwagCalculator> closedSwagScopeScopeCalculator, MemoizedCalculator<AllocationStrategicThemeOpenEstimateCalculator> openStrategicThemeCalculator, MemoizedCalculator<AllocationStrategicThemeClosedEstimateCalculator> closedStrategicThemeCalculator, MemoizedCalculator<AllocationStrategicThemeOpenSwagCalculator> openSwagStrategicThemeCalculator, MemoizedCalculator<AllocationStrategicThemeCloseSwagCalculator> closedSwagStrategicThemeCalculator, ILocalizer localizer, ISecurityProvider securityProvider, IMappingBuilder mappingBuilder) {
            _services = services;
            _meta = meta;
            _allocationStrategyFactory = allocationStrategyFactory;
            _dataRetriever = dataRetriever;
            _openScopeCalculator = openScopeScopeCalculator;
            _closedScopeCalculator = closedScopeScopeCalculator;
            _openSwagScopeCalculator = openSwagScopeScopeCalculator;
            _closedSwagScopeCalculator = closedSwagScopeScopeCalculator;
            _openStrategicThemeCalculator = openStrategicThemeCalculator;
            _closedStrategicThemeCalculator = closedStrategicThemeCalculator;
            _openSwagStrategicThemeCalculator = openSwagStrategicThemeCalculator;
            _closedSwagStrategicThemeCalculator = closedSwagStrategicThemeCalculator;
            _localizer = localizer;
            _securityProvider = securityProvider;
            _mappingBuilder = mappingBuilder;
        }

        /// <summary>
        /// Looks a budget up by its own token: the full budget query is filtered to ID=$oid and
        /// handed to the two-pass loader.
        /// </summary>
        public BudgetCardModel GetBudgetDetails(string budgetOidToken) {
            var query = CreateBudgetQuery();
            query.FilterContext.Add("$oid", budgetOidToken);
            query.Filter2.FromToken("ID=$oid", _budgetAssetType);

            return GetBudgetFromQueries(query);
        }

        /// <summary>
        /// Runs a one-budget query that selects only the given scope attribute and supplies the
        /// parameters its filter can refer to: the budget's scope label and its begin and end
        /// dates. It expects the query to return the budget row, and it returns the scopes as an
        /// OidCollection.
        /// </summary>
        private OidCollection GetApplicableScopes(Asset budget, IAttributeDefinition applicableScopeAttributeDefinition) {
            var budgetScopeLabelOid = (Oid)budget.GetAttributeValue(_scopeLabelAttributeDefinition);
            var query = new Query2(_budgetAssetType);
            query.Filter2.FromToken("ID=$oid", _budgetAssetType);
            query.Selection.Add(applicableScopeAttributeDefinition);
            query.FilterContext.Add("$oid", budget.Oid.Token);
            // An Oid whose IsNull is true goes into the context as null, not as the Oid object.
            query.FilterContext.Add("$BudgetScopeLabel", budgetScopeLabelOid.IsNull ? null : budgetScopeLabelOid);
            query.FilterContext.Add("$BudgetMaxChangeDate", budget.GetAttributeValue(_endDateAttributeDefinition));
            query.FilterContext.Add("$BudgetMinChangeDate", budget.GetAttributeValue(_beginDateAttributeDefinition));

            var result = _dataRetriever.Retrieve(query);
            var firstBudget = result.Assets.FirstOrDefault();
            var scopes = firstBudget.GetAttributeValues(applicableScopeAttributeDefinition);

            return new OidCollection(scopes);
        }

        /// <summary>
        /// First pass reads the budget, parses its strategy and unit (a missing unit falls back to
        /// Points) and resolves the applicable scopes. Second pass queries the budget's allocations
        /// with the calculator attributes for that strategy and unit. Both results then go to the
        /// converter.
        /// </summary>
        private BudgetCardModel GetBudgetFromQueries(IQuery2 query) {
            var budget = _dataRetriever.Retrieve(query).Assets.FirstOrDefault();
            var budgetAllocationType = ParseEnumValue<BudgetAllocationStrategy>(budget.GetAttributeValue(_allocationStrategyAttributeDefinition));
            var budgetUnitOfMeasureType = ParseEnumValue<BudgetUnitOfMeasure>(budget.GetAttributeValueOrDefault(_unitOfMeasureAttributeDefinition, BudgetUnitOfMeasure.Points.ToString()));
            var budgetScopeLabel = (Oid)budget.GetAttributeValue(_scopeLabelAttributeDefinition);
            // Scope budgets take scopes from their own allocations; a StrategicTheme budget takes
            // the scopes under its scope that carry its label.
            var scopeIdList = budgetAllocationType == BudgetAllocationStrategy.Scope
                ? GetApplicableScopes(budget, _budgetApplicableScopesAttributeDefinition)
                : GetApplicableScopes(budget, _budgetStrategicThemeApplicableScopesAttributeDefinition);

            // The parameter is reassigned to the allocation query; its FilterContext values are
            // keyed by name and must all be added before Retrieve runs.
            query = CreateAllocationQuery(budgetAllocationType, budgetUnitOfMeasureType);
            query.FilterContext.Add("$oid", budget.Oid.Token);
            query.FilterContext.Add("$BudgetMaxChangeDate", budget.GetAttributeValue(_endDateAttributeDefinition));
            query.FilterContext.Add("$BudgetMinChangeDate", budget.GetAttributeValue(_beginDateAttributeDefinition));
            query.FilterContext.Add("$BudgetScopeLabel", budgetScopeLabel.IsNull ? null : budgetScopeLabel);
            query.FilterContext.Add("$BudgetApplicableScopes", scopeIdList);
            // Only allocations of this budget come back; the converter matches each one to its
            // first-pass row by Oid.
            query.Filter2.FromToken("Budget=$oid", _allocationAssetType);

            // Only StrategicTheme budgets measured in Points get the theme list; for Swag units or
            // Scope budgets the key is never added.
            if (budgetAllocationType == BudgetAllocationStrategy.StrategicTheme && budgetUnitOfMeasureType == BudgetUnitOfMeasure.Points) {
                var strategicThemeIdList = new OidCollection(budget.GetAttributeValues(_budgetApplicableStrategicThemesAttributeDefinition));
                query.FilterContext.Add("$BudgetApplicableStrategicThemes", strategicThemeIdList);
            }

            var allocations = _dataRetriever.Retrieve(query).Assets;

            // scopeIdList is passed on so the card can expose it as ApplicableScopes.
            return ConvertBudgetAssetToDto(budget, allocations, scopeIdList);
        }

        /// <summary>
        /// Lighter read through the mapping builder: one non-dead budget by ID, or null when none
        /// matches. Unlike GetBudgetDetails, this path does not go through ConvertBudgetAssetToDto.
        /// </summary>
        public BudgetCardModel GetBudgetCard(string budgetOidToken) {
            return _mappingBuilder
                .For<BudgetCardModel>()
                .Where("ID", budgetOidToken)
                .WhereNotDead()
                .Retrieve().FirstOrDefault();
        }

        /// <summary>
        /// Lists the project's non-dead budgets in ascending BeginDate order. The filter that drops
        /// Swag budgets is chained behind an If on the BudgetBySwag feature not being visible.
        /// </summary>
        public IEnumerable<BudgetCardModel> GetBudgetCardsForProject(Oid projectOid) {
            var oid = projectOid.Token;
            return _mappingBuilder
                .For<BudgetCardModel>()
                .Where("Scope", oid)
                .WhereNotDead()
                .If(!VisibilityExtensions.IsFeatureVisible("BudgetBySwag"))
                .WhereNot("UnitOfMeasure", BudgetUnitOfMeasure.Swag.ToString())
                .OrderBy("BeginDate", Order.Ascending)
                .Retrieve();
        }

        /// <summary>
        /// Builds the budget-side query shared by GetBudgetDetails and GetBudgetForAllocation;
        /// callers add the ID or Allocations filter. Every budget attribute read in
        /// GetApplicableScopes, GetBudgetFromQueries and the converter's budget fields is selected
        /// here, plus two subselects over allocations.
        /// </summary>
        private IQuery2 CreateBudgetQuery() {
            var query = new Query2(_budgetAssetType);

            query.Selection.Add(_nameAttributeDefinition);
            query.Selection.Add(_beginDateAttributeDefinition);
            query.Selection.Add(_endDateAttributeDefinition);
            query.Selection.Add(_unitOfMeasureAttributeDefinition);
            query.Selection.Add(_amountAttributeDefinition);
            query.Selection.Add(_amountTypeAttributeDefinition);
            query.Selection.Add(_currencyTypeAttributeDefinition);
            query.Selection.Add(_blendedRateAttributeDefinition);
            query.Selection.Add(_scopeAttributeDefinition);
            query.Selection.Add(_scopeNameAttributeDefinition);
            query.Selection.Add(_scopeLabelAttributeDefinition);
            query.Selection.Add(_scopeLabelNameAttributeDefinition);
            query.Selection.Add(_allocationStrategyAttributeDefinition);
            query.Selection.Add(_budgetSegmentTotalAttributeDefinition);
            query.Selection.Add(_budgetApplicableScopesAttributeDefinition);
            query.Selection.Add(_budgetStrategicThemeApplicableScopesAttributeDefinition);
            query.Selection.Add(_budgetApplicableStrategicThemesAttributeDefinition);

            // Subselect over top-level allocations, selecting each one's asset, name and estimate.
            var allocationQuery = query.SubSelect(_allocationAttributeDefinition);
            allocationQuery.Selection.Add(_allocationAssetAttributeDefinition);
            allocationQuery.Selection.Add(_allocationNameAttributeDefinition);
            allocationQuery.Selection.Add(_allocationEstimateAttributeDefinition);

            // The second subselect, over the highest-level allocations with estimates, also
            // carries the scope begin and end dates.
            var estimateAllocationQuery = query.SubSelect(_highestLevelAllocationsWithEstimatesAttributeDefinition);
            estimateAllocationQuery.Selection.Add(_allocationAssetAttributeDefinition);
            estimateAllocationQuery.Selection.Add(_allocationNameAttributeDefinition);
            estimateAllocationQuery.Selection.Add(_allocationEstimateAttributeDefinition);
            estimateAllocationQuery.Selection.Add(_allocationScopeBeginDateAttribute);
            estimateAllocationQuery.Selection.Add(_allocationScopeEndDateAttribute);

            return query;
        }

        /// <summary>
        /// Picks one open/closed calculator pair by testing StrategicTheme with Swag first, then
        /// StrategicTheme alone, then Swag alone, then the default. For example, a Scope budget in
        /// Points reaches only the last branch. In each branch both calculators add their needed
        /// attributes before either one modifies the query.
        /// </summary>
        private IQuery2 CreateAllocationQuery(BudgetAllocationStrategy allocationStrategy, BudgetUnitOfMeasure unitOfMeasure) {
            var allocationQuery = new Query2(_allocationAssetType);
            if (allocationStrategy == BudgetAllocationStrategy.StrategicTheme && unitOfMeasure == BudgetUnitOfMeasure.Swag) {
                allocationQuery.Selection.Add(_openSwagStrategicThemeCalculator.GetNeededAttributes());
                allocationQuery.Selection.Add(_closedSwagStrategicThemeCalculator.GetNeededAttributes());
                _openSwagStrategicThemeCalculator.ModifyQuery(allocationQuery);
                _closedSwagStrategicThemeCalculator.ModifyQuery(allocationQuery);
            } else if (allocationStrategy == BudgetAllocationStrategy.StrategicTheme) {
                allocationQuery.Selection.Add(_openStrategicThemeCalculator.GetNeededAttributes());
                allocationQuery.Selection.Add(_closedStrategicThemeCalculator.GetNeededAttributes());
                _openStrategicThemeCalculator.ModifyQuery(allocationQuery);
                _closedStrategicThemeCalculator.ModifyQuery(allocationQuery);
            } else if (unitOfMeasure == BudgetUnitOfMeasure.Swag) {
                allocationQuery.Selection.Add(_openSwagScopeCalculator.GetNeededAttributes());
                allocationQuery.Selection.Add(_closedSwagScopeCalculator.GetNeededAttributes());
                _openSwagScopeCalculator.ModifyQuery(allocationQuery);
                _closedSwagScopeCalculator.ModifyQuery(allocationQuery);
            } else {
                allocationQuery.Selection.Add(_openScopeCalculator.GetNeededAttributes());
                allocationQuery.Selection.Add(_closedScopeCalculator.GetNeededAttributes());
                _openScopeCalculator.ModifyQuery(allocationQuery);
                _closedScopeCalculator.ModifyQuery(allocationQuery);
            }

            return allocationQuery;
        }

        /// <summary>
        /// Builds the card from the first-pass budget and the second-pass allocation rows. The open
        /// and closed totals start at zero and grow by each top-level allocation's sums, so a
        /// budget with no allocations reports 0.0 for both.
        /// </summary>
        private BudgetCardModel ConvertBudgetAssetToDto(Asset budget, AssetList allocations, OidCollection applicableScopes) {
            var openEstimateTotal = 0.0;
            var closedEstimateTotal = 0.0;
            var actualAllocations = new List<ActualAllocation>();
            // Walks the top-level allocation subselect, but the calculators below read the
            // matching second-pass row instead.
            var actualAssetList = budget.GetRelatedAssets(_allocationAttributeDefinition);
            // Strategy and unit are parsed again with the same Points fallback as in
            // GetBudgetFromQueries, so the calculator pair chosen below matches the query built
            // there.
            var allocationStrategy = ParseEnumValue<BudgetAllocationStrategy>(budget.GetAttributeValue(_allocationStrategyAttributeDefinition));
            var unitOfMeasure = ParseEnumValue<BudgetUnitOfMeasure>(budget.GetAttributeValueOrDefault(_unitOfMeasureAttributeDefinition, BudgetUnitOfMeasure.Points.ToString()));

            foreach (var allocation in actualAssetList) {
                // Matches the second-pass row by Oid; that row, not the subselect row, holds the
                // attributes the calculators asked for.
                var updatedAllocation = allocations.FirstOrDefault(a => a.Oid == allocation.Oid);
                var actualAllocation = new ActualAllocation();

                // The cast needs Allocation.Asset to hold a value; a missing name falls back to
                // the localized None text.
                actualAllocation.AssetOid = ((Oid)allocation.GetAttributeValue(_allocationAssetAttributeDefinition)).Token;
                actualAllocation.Name = allocation.GetAttributeValueOrDefault(_allocationNameAttributeDefinition, _localizer.Resolve("None"));
                // Scope dates are nullable and become null when the row holds no value.
                actualAllocation.BeginDate = allocation.GetAttributeValueOrDefault<DateTime?>(_allocationScopeBeginDateAttribute);
                actualAllocation.EndDate = allocation.GetAttributeValueOrDefault<DateTime?>(_allocationScopeEndDateAttribute);

                List<BudgetOpenEstimateDetailBreakdown> openBreakdowns;
                List<BudgetClosedEstimateDetailBreakdown> closedBreakdowns;
                // Same four-way choice as CreateAllocationQuery, nested by strategy first; each
                // result is cast to the concrete breakdown list type.
                if (allocationStrategy == BudgetAllocationStrategy.Scope) {
                    if (unitOfMeasure == BudgetUnitOfMeasure.Swag) {
                        closedBreakdowns = (List<BudgetClosedEstimateDetailBreakdown>)_closedSwagScopeCalculator.Calculate(updatedAllocation);
                        openBreakdowns = (List<BudgetOpenEstimateDetailBreakdown>)_openSwagScopeCalculator.Calculate(updatedAllocation);
                    } else {
                        closedBreakdowns = (List<BudgetClosedEstimateDetailBreakdown>)_closedScopeCalculator.Calculate(updatedAllocation);
                        openBreakdowns = (List<BudgetOpenEstimateDetailBreakdown>)_openScopeCalculator.Calculate(updatedAllocation);
                    }
                } else if (unitOfMeasure == BudgetUnitOfMeasure.Swag) {
                    closedBreakdowns = (List<BudgetClosedEstimateDetailBreakdown>)_closedSwagStrategicThemeCalculator.Calculate(updatedAllocation);
                    openBreakdowns = (List<BudgetOpenEstimateDetailBreakdown>)_openSwagStrategicThemeCalculator.Calculate(updatedAllocation);
                } else {
                    closedBreakdowns = (List<BudgetClosedEstimateDetailBreakdown>)_closedStrategicThemeCalculator.Calculate(updatedAllocation);
                    openBreakdowns = (List<BudgetOpenEstimateDetailBreakdown>)_openStrategicThemeCalculator.Calculate(updatedAllocation);
                }

                // Example: closed breakdowns with AppliedEstimate 3.0 and 5.0 give 8.0 for this
                // allocation and add 8.0 to closedEstimateTotal; an empty list gives 0.0.
                var closedEstimate = closedBreakdowns.Any() ? closedBreakdowns.Sum(x => x.AppliedEstimate) : 0.0;
                closedEstimateTotal += closedEstimate;
                actualAllocation.ClosedEstimate = closedEstimate;

                // Open estimates sum AppliedOpenEstimate the same way, so each allocation's open
                // figure is kept apart from its closed one.
                var openEstimate = openBreakdowns.Any() ? openBreakdowns.Sum(x => x.AppliedOpenEstimate) : 0.0;
                openEstimateTotal += openEstimate;
                actualAllocation.OpenEstimate = openEstimate;

                actualAllocations.Add(actualAllocation);
            }

            var allocationList = new List<BudgetAllocation>();
            // A second list, from the highest-level-with-estimates subselect, feeds the card's
            // Allocations; its EstimateAmount stays null when the allocation has none.
            var estimateAllocationsList = budget.GetRelatedAssets(_highestLevelAllocationsWithEstimatesAttributeDefinition);

            foreach (var allocation in estimateAllocationsList) {
                var dtoAllocation = new BudgetAllocation();

                dtoAllocation.AssetOid = ((Oid)allocation.GetAttributeValue(_allocationAssetAttributeDefinition)).Token;
                dtoAllocation.Name = allocation.GetAttributeValueOrDefault(_allocationNameAttributeDefinition, _localizer.Resolve("None"));
                dtoAllocation.EstimateAmount = allocation.GetAttributeValueOrDefault<double?>(_allocationEstimateAttributeDefinition);

                allocationList.Add(dtoAllocation);
            }

            // A budget with no stored amount type leaves AmountTypeValue empty; the card model picks the type then.
            var model = new BudgetCardModel {
	            AllocationStrategy = allocationStrategy.ToString(),
	            UnitOfMeasure = unitOfMeasure,
	            Amount = budget.GetAttributeValueOrDefault<double?>(_amountAttributeDefinition),
	            AmountTypeValue = budget.GetAttributeValueOrDefault<string>(_amountTypeAttributeDefinition),
	            CurrencyType = budget.GetAttributeValueOrDefault<string>(_currencyTypeAttributeDefinition),
	            BlendedRate = budget.GetAttributeValueOrDefault<double?>(_blendedRateAttributeDefinition),
	            BeginDate = (DateTime)budget.GetAttributeValue(_beginDateAttributeDefinition),
	            EndDate = (DateTime)budget.GetAttributeValue(_endDateAttributeDefinition),
	            BudgetSegmentTotal = budget.GetAttributeValueOrDefault<double?>(_budgetSegmentTotalAttributeDefinition),
	            ClosedEstimateTotal = closedEstimateTotal,
	            Name = (string)budget.GetAttributeValue(_nameAttributeDefinition),
	            OpenEstimateTotal = openEstimateTotal,
	            Scope = ((Oid)budget.GetAttributeValue(_scopeAttributeDefinition)).Token,
	            ScopeName = (string)budget.GetAttributeValue(_scopeNameAttributeDefinition),
	            ScopeLabel = (budget.GetAttributeValueOrDefault<Oid>(_scopeLabelAttributeDefinition, Oid.Null)).Token,
	            ScopeLabelName = budget.GetAttributeValueOrDefault<string>(_scopeLabelNameAttributeDefinition),
	            OidToken = budget.Oid.Token,
	            Allocations = allocationList,
	            ActualAllocations = actualAllocations,
	            ApplicableScopes = applicableScopes.ToString(),
            };
			
            // Only StrategicTheme budgets get ApplicableStrategicThemes; for Scope budgets the
            // property is not assigned here.
            if (allocationStrategy == BudgetAllocationStrategy.StrategicTheme) {
                var strategicThemeIdList = new OidCollection(budget.GetAttributeValues(_budgetApplicableStrategicThemesAttributeDefinition));
                model.ApplicableStrategicThemes = strategicThemeIdList.ToString();
            }
            // Edit permission is checked against the budget's scope token, not against the budget
            // itself.
            model.IsEditable = _securityProvider.HasRight("EditBudgets", model.Scope);

            return model;
        }

        /// <summary>
        /// Creates a budget and its initial allocations, then reloads it as a card. The end date
        /// comes from adding the duration to the begin date. A currency type of "other" stores the
        /// free-text otherCurrencyType instead.
        /// </summary>
        public BudgetCardModel CreateBudget(CreateBudgetModel budget) {
            // durationUnit must name a Duration.Unit member; Enum.Parse throws ArgumentException
            // for any other text.
            var budgetDuration = new Duration(budget.duration, (Duration.Unit)Enum.Parse(typeof(Duration.Unit), budget.durationUnit));
            // The computed end date is written back into the incoming model before it is saved.
            budget.endDate = budgetDuration.AddTo(budget.beginDate);
            var currencyType = budget.currencyType == "other" ? budget.otherCurrencyType : budget.currencyType;

            var newBudget = _services.GetNewAsset(_meta.GetAssetType("Budget"), Oid.Null);
            newBudget.SetAttributeValue("Name", budget.name);
            newBudget.SetAttributeValue("BeginDate", budget.beginDate);
            newBudget.SetAttributeValue("EndDate", budget.endDate);
            newBudget.SetAttributeValue("AllocationStrategy", budget.strategy);
            newBudget.SetAttributeValue("Scope", Helper.ToOid(budget.scopeOidToken));
            newBudget.SetAttributeValue("ScopeLabel", Helper.ToOid(budget.program));
            newBudget.SetAttributeValue("Amount", budget.amount);
            newBudget.SetAttributeValue("AmountType", budget.amountType);
            newBudget.SetAttributeValue("CurrencyType", currencyType);
            newBudget.SetAttributeValue("BlendedRate", budget.blendedRate);
            newBudget.SetAttributeValue("UnitOfMeasure", budget.unitOfMeasure);
            // The Momentless Oid of the saved budget supplies both the token for the reload and
            // the owner passed to SaveAllocations.
            var assetOid = _services.Save(newBudget).Momentless;
            var newToken = assetOid.Token;

            // The strategy is parsed from the same string stored as AllocationStrategy; it builds
            // the full allocation tree for the scope and program and saves it under the new
            // budget.
            var allocationStrategyEnum = ParseEnumValue<BudgetAllocationStrategy>(budget.strategy);
            var strategy = _allocationStrategyFactory.Create(allocationStrategyEnum);
            var allocations = strategy.CreateAllAllocations(budget.scopeOidToken, budget.program);
            strategy.SaveAllocations(allocations, assetOid, null);
            // Reloads through the mapping builder after the allocations are saved; the result is
            // null if no non-dead budget matches.
            var result = _mappingBuilder
                .For<BudgetCardModel>()
                .Where("ID", newToken)
                .WhereNotDead()
                .Retrieve()
                .FirstOrDefault();
			
            return result;
        }

        /// <summary>
        /// Updates an existing budget. A StandardAsset is built from the Oid alone, and only the
        /// listed attributes are set before saving. Strategy, unit, scope and amount type are not
        /// set here.
        /// </summary>
        public void SaveBudget(SaveBudgetModel budget) {
            var currencyType = budget.currencyType == "other" ? budget.otherCurrencyType : budget.currencyType;
            var oid = Oid.FromToken(budget.oidToken, _meta);
            var editBudget = new StandardAsset(oid);
            editBudget.SetAttributeValue("Name", budget.name);
            editBudget.SetAttributeValue("BeginDate", budget.beginDate);
            // The stored end date is one day after the submitted one; for example, an end date on
            // the 30th is saved as the 31st. CreateBudget applies no such shift to its computed
            // end date.
            var fixedEndDate = budget.endDate.AddDays(1);
            editBudget.SetAttributeValue("EndDate", fixedEndDate);
            editBudget.SetAttributeValue("Amount", budget.amount);
            editBudget.SetAttributeValue("CurrencyType", currencyType);
            editBudget.SetAttributeValue("BlendedRate", budget.blendedRate);
            // The program value is stored as given, without the Helper.ToOid conversion that
            // CreateBudget uses.
            editBudget.SetAttributeValue("ScopeLabel", budget.program);
            _services.Save(editBudget);
        }

        /// <summary>
        /// Deletion runs the Budget.Delete operation on the budget's Oid and passes null for the
        /// remaining arguments.
        /// </summary>
        public void DeleteBudget(string oidToken) {
            var operation = _meta.GetOperation("Budget.Delete");
            _services.Execute(operation, Oid.FromToken(oidToken, _meta), null, null);
        }

        /// <summary>
        /// Finds the budget that owns an allocation by filtering budgets on Allocations=$oid, then
        /// loads it through the same two-pass path as GetBudgetDetails.
        /// </summary>
        public BudgetCardModel GetBudgetForAllocation(string allocationOidToken) {
            var query = CreateBudgetQuery();
            query.FilterContext.Add("$oid", allocationOidToken);
            query.Filter2.FromToken("Allocations=$oid", _budgetAssetType);

            return GetBudgetFromQueries(query);
        }

        /// <summary>
        /// Carries only what reallocation needs: the budget's Oid and state, its scope and scope
        /// label, and a strategy made for its allocation strategy.
        /// </summary>
        private class BudgetReallocationModel {
            public Oid BudgetOid { get; set; }
            public AssetState AssetState { get; set; }
            public Oid ScopeOid { get; set; }
            public Oid ScopeLabelOid { get; set; }
            public IAllocationStrategy Strategy { get; set; }
        }

        /// <summary>
        /// Retrieves just four budget attributes by Oid; the Oid casts need the scope and scope
        /// label values, and the factory builds a new strategy on each call.
        /// </summary>
        private BudgetReallocationModel GetBudgetForReallocation(string budgetOidToken) {
            var oid = Oid.FromToken(budgetOidToken, _meta);
            var budget = _dataRetriever.Retrieve(oid, _allocationStrategyAttributeDefinition, _scopeAttributeDefinition, _assetStateAttributeDefinition, _scopeLabelAttributeDefinition);
            var budgetAllocationType = ParseEnumValue<BudgetAllocationStrategy>(budget.GetAttributeValue(_allocationStrategyAttributeDefinition));
            var budgetScopeOid = (Oid)budget.GetAttributeValue(_scopeAttributeDefinition);
            var assetState = (AssetState)budget.GetAttributeValue(_assetStateAttributeDefinition);
            var budgetScopeLabelOid = (Oid)budget.GetAttributeValue(_scopeLabelAttributeDefinition);

            return new BudgetReallocationModel {
                BudgetOid = oid,
                AssetState = assetState,
                ScopeOid = budgetScopeOid,
                ScopeLabelOid = budgetScopeLabelOid,
                Strategy = _allocationStrategyFactory.Create(budgetAllocationType)
            };
        }

        public IEnumerable<Oid> ReallocateBudget(string budgetOidToken) {
            var model = GetBudgetForReallocation(budgetOidToken);

            // Reallocation is refused unless the budget is Active, and the check runs before any
            // diff is computed.
            if (model.AssetState != AssetState.Active) {
                throw new V1Exception("Budget state must be Active in order to reallocate.");
            }

            var strategy = model.Strategy;
            // The diff is built from the budget's scope, token and scope label; saving it applies
            // the actions held in the tree.
            var newAllocations = strategy.CreateDiffAllocations(model.ScopeOid.Token, budgetOidToken, model.ScopeLabelOid.Token);
            var oid = Oid.FromToken(budgetOidToken, _meta);
            strategy.SaveAllocations(newAllocations, oid, null);
            // Flattens each diff tree and keeps only Create actions. The query is deferred, so
            // AllocationOidToken is read when the caller enumerates the result, after
            // SaveAllocations has run.
            var createdAllocations = newAllocations
                .SelectMany(a => a.Flatten())
                .Where(d => d.Action == AllocationAction.Create)
                .Select(d => Helper.ToOid(d.AllocationOidToken));

            return createdAllocations;
        }

        /// <summary>
        /// Computes the same diff as ReallocateBudget, but without saving it or checking the
        /// budget's state. Example: a tree whose flattened nodes have actions Create, None and
        /// Create counts 2.
        /// </summary>
        public int GetAllocationDiffCount(string budgetOidToken) {
            var model = GetBudgetForReallocation(budgetOidToken);
            var strategy = model.Strategy;
            var allocations = strategy.CreateDiffAllocations(model.ScopeOid.Token, budgetOidToken, model.ScopeLabelOid.Token);

            return allocations
                .SelectMany(a => a.Flatten())
                .Where(a => a.Action != AllocationAction.None)
                .Count();
        }

        /// <summary>
        /// Lists programs that are not closed, ordered by Name. Without a specific project it keeps
        /// programs that have a non-closed scope with a member for whom IsSelf is true. Otherwise
        /// it keeps programs whose non-closed scopes have the given project at or above them.
        /// </summary>
        public IList<Program> GetPrograms(string project) {
            var query = _mappingBuilder
                .For<Program>()
                .WhereNotClosed()
                .OrderBy("Name");

            if (IsAllProjects(project)) {
                query.WhereExists("Scopes[AssetState!='Closed';Members.IsSelf='true']");
            } else {
                query.Where("Scopes[AssetState!='Closed'].ParentMeAndUp", project);
            }

            return query.Retrieve();
        }

        /// <summary>
        /// A project value that HasValue rejects, or one equal to the Null Oid's token, means all
        /// projects.
        /// </summary>
        private static bool IsAllProjects(string project) {
            return project.HasValue() == false || project == Oid.Null.Token;
        }

        /// <summary>
        /// Converts through ToString and Enum.Parse, which is case-sensitive here and throws
        /// ArgumentException for names outside T; a null value fails at the ToString call.
        /// </summary>
        private static T ParseEnumValue<T>(object value) {
            return (T)Enum.Parse(typeof(T), value.ToString());
        }
    }
}
