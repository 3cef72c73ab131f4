/*
 * Serves the budget page and its JSON calls. Budgets come from IBudgetService and are built into
 * BudgetViewModel objects through the endowment service, then returned as view data or JSON. Save
 * and DetailsGrid also write budget values into named BudgetDetailsGrid filter resolvers, so later
 * grid requests can filter by the budget, its dates, its estimate total and its scope. Creations,
 * reallocations, allocation updates and shown sync counts are reported to BudgetEventSource. Index
 * and Create take the scope from the context manager. The other actions work from a budget or
 * allocation token sent by the client.
 */
namespace ElviRa.Web.Controllers
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Mvc;
    using ElviRa.Domain.Enumerations;
    using ElviRa.Retrieval;
    using ElviRa.Utility.Extensions;
    using ElviRa.Web.Config;
    using ElviRa.Web.DomainServices;
    using ElviRa.Web.DomainServices.Budgets;
    using ElviRa.Web.EventTracing;
    using ElviRa.Web.Filters;
    using ElviRa.Web.Framework;
    using ElviRa.Web.Helpers;
    using ElviRa.Web.Models;
    using ElviRa.ServiceLocator;
    using Models.Budget;
    using ElviRa.Web.ModelBuilders;
    using ElviRa.Web.Util;
    
    public class BudgetController : IceNineController
    {
        private readonly IBudgetService _budgetService;
        private readonly IContextManager _contextManager;
        private readonly ILocalizer _localizer;
        /// <summary>
        /// Hands out resolvers keyed by BudgetDetailsGrid/Filter paths; Save and DetailsGrid write
        /// budget values into them through SaveValue.
        /// </summary>
        private readonly IFilterMeta _manager;
        /// <summary>
        /// Wraps a domain result so With&lt;IBuildAViewModel&lt;BudgetViewModel&gt;&gt;().Build()
        /// can turn it into the view model that most budget actions return.
        /// </summary>
        private readonly IEndowObjects _endowmentService;
        private readonly ISecurityProvider _securityProvider;
        private readonly IMappingBuilder _mappingBuilder;
        /// <summary>
        /// Event source for budget activity. It is written after a creation or an allocation
        /// lookup, and before a reallocation runs.
        /// </summary>
        private readonly BudgetEventSource _log;
        /// <summary>
        /// Builds the field validation the creation wizard receives, from the programs of the
        /// current scope.
        /// </summary>
        private readonly IWizardValidationBuilder _wizardValidationBuilder;

        public BudgetController(
            IBudgetService budgetService, 
            IContextManager contextManager, 
            IWizardValidationBuilder wizardValidationBuilder,
            ILocalizer localizer,
            IFilterMeta manager,
            IEndowObjects endowmentService, 
            ISecurityProvider securityProvider,
            IMappingBuilder mappingBuilder, 
            BudgetEventSource budgetEvents
            )
        {
            this._budgetService = budgetService;
            this._contextManager = contextManager;
            this._wizardValidationBuilder = wizardValidationBuilder;
            this._localizer = localizer;
            this._manager = manager;
            this._endowmentService = endowmentService;
            this._securityProvider = securityProvider;
            this._mappingBuilder = mappingBuilder;
            this._log = budgetEvents;
        }

        public ActionResult Index()
        {
            // Stays null, and the creation right stays false, when no primary scope is set. In
            // that case the view gets a null budget map and is given neither wizard fields nor
            // localizations.
            Dictionary<string, BudgetViewModel> budgets = null;
            var budgetCreationRight = false;

            if (this._contextManager.PrimaryScopeContext != Oid.Null)
            {
                // Each budget card becomes a BudgetViewModel keyed by its OidToken. ToDictionary
                // throws ArgumentException if two cards share a token.
                budgets = this._budgetService.GetBudgetCardsForProject(this._contextManager.PrimaryScopeContext)
                    .Select(budgetCardModel => this._endowmentService.Endow(budgetCardModel)
                        .With<IBuildAViewModel<BudgetViewModel>>().Build())
                    .ToDictionary(model => model.OidToken);
                // The EditBudgets right is checked once against the primary scope, not for each
                // budget.
                budgetCreationRight = this._securityProvider.HasRight("EditBudgets", this._contextManager.PrimaryScopeContext);
                // The programs of the scope feed the wizard validation, so the wizard fields
                // follow the current scope.
                var programs = _budgetService.GetPrograms(_contextManager.PrimaryScopeContext.Token);
                ViewData["wizardFields"] = this._wizardValidationBuilder.GetBudgetWizardValidation(programs);
                // Maps the keys the view receives to localized text. Some keys are the resource
                // tag itself and others are short aliases. The collection initializer throws if a
                // key is repeated.
                ViewData["localizations"] = new Dictionary<string, string>()
                {
                    { "createNewBudget", this._localizer.Resolve("BudgetWizard'Label'CreateNewBudget") },
                    { "pageTitle", this._localizer.Resolve("Budget'Label'PageTitle") },
                    { "step", this._localizer.Resolve("BudgetWizard'Label'Step") },
                    { "buttonSave", this._localizer.Resolve("Button'Save") },
                    { "buttonCancel", this._localizer.Resolve("Button'Cancel") },
                    { "buttonNext", this._localizer.Resolve("Button'Next") },
                    { "buttonPrevious", this._localizer.Resolve("Button'Previous") },
                    { "buttonDetails", this._localizer.Resolve("Button'Details") },
                    { "BudgetWizard'Label'WizardTitle'Create", this._localizer.Resolve("BudgetWizard'Label'WizardTitle'Create") },
                    { "BudgetWizard'Label'WizardTitle'Edit", this._localizer.Resolve("BudgetWizard'Label'WizardTitle'Edit") },
                    { "deleteTitle", this._localizer.Resolve("BudgetDeleteConfirm'Label'DeleteTitle") },
                    { "deleteMessagePrefix", this._localizer.Resolve("BudgetDeleteConfirm'Label'DeleteMessagePrefix") },
                    { "deleteMessageSuffix", this._localizer.Resolve("BudgetDeleteConfirm'Label'DeleteMessageSuffix") },
                    { "wizardStep1", this._localizer.Resolve("BudgetWizard'Label'Step1") },
                    { "wizardStep2", this._localizer.Resolve("BudgetWizard'Label'Step2") },
                    { "budgetAmount", this._localizer.Resolve("AttributeDefinition'Amount'Budget") },
                    { "BudgetDetail'Label'BudgetTargetAllocation", this._localizer.Resolve("BudgetDetail'Label'BudgetTargetAllocation") },
                    { "BudgetDetail'Label'BudgetActualAllocation", this._localizer.Resolve("BudgetDetail'Label'BudgetActualAllocation") },
                    { "BudgetDetail'Label'BudgetSwagActualAllocation", this._localizer.Resolve("BudgetDetail'Label'BudgetSwagActualAllocation") },
                    { "BudgetDetail'Label'BudgetClosedEstimateAllocation", this._localizer.Resolve("BudgetDetail'Label'BudgetClosedEstimateAllocation") },
                    { "closedEstimateTotalAmount", this._localizer.Resolve("BudgetDetail'Label'ClosedEstimateTotalAmount") },
                    { "openEstimateTotalAmount", this._localizer.Resolve("BudgetDetail'Label'OpenEstimateTotalAmount") },
                    { "totalEstimateAmount", this._localizer.Resolve("BudgetDetail'Label'TotalEstimateAmount") },
                    { "points", this._localizer.Resolve("Unit'Budget'Size'Short") },
                    { "pointsLong", this._localizer.Resolve("Unit'Budget'Size'Long") },
                    { "swag", this._localizer.Resolve("Unit'Budget'Size'Swag") },
                    { "percentage", this._localizer.Resolve("Budget'AmountType'Percentage'Short") },
                    
                    { "Budget'AllocationEstimateProgressBar'Title'Budget", this._localizer.Resolve("Budget'AllocationEstimateProgressBar'Title'Budget") },
                    { "Budget'SummaryProgressBar'Title'Time", this._localizer.Resolve("Budget'SummaryProgressBar'Title'Time") },
                    { "Budget'AllocationEstimateProgressBar'Title'PastEndDate", this._localizer.Resolve("Budget'AllocationEstimateProgressBar'Title'PastEndDate") },
                    { "Budget'AllocationEstimateProgressBar'Title'CapacityOverage", this._localizer.Resolve("Budget'AllocationEstimateProgressBar'Title'CapacityOverage") },

                    { "defaultCurrency", this._localizer.Resolve("BudgetWizard'Default'Currency") },
                    { "currency1", this._localizer.Resolve("BudgetWizard'Currency'1") },
                    { "currency2", this._localizer.Resolve("BudgetWizard'Currency'2") },
                    { "currency3", this._localizer.Resolve("BudgetWizard'Currency'3") },
                    { "currency4", this._localizer.Resolve("BudgetWizard'Currency'4") },
                    { "currency5", this._localizer.Resolve("BudgetWizard'Currency'5") },
                    { "currencyOther", this._localizer.Resolve("BudgetWizard'Currency'Other") },
                    { "enterSymbol", this._localizer.Resolve("BudgetWizard'Currency'EnterSymbol") },

                    { "BudgetDetail'Label'StaleAllocation", this._localizer.Resolve("BudgetDetail'Label'StaleAllocation") },
                    { "Plural'BudgetDetail'Label'StaleAllocation", this._localizer.Resolve("Plural'BudgetDetail'Label'StaleAllocation") },
                    { "BudgetDetail'Label'Reallocate", this._localizer.Resolve("BudgetDetail'Label'Reallocate") },
                    { "Button'Edit", this._localizer.Resolve("Button'Edit") },
                    { "ScopeLabel", this._localizer.Resolve("ScopeLabel") },
                    
                    { "newTitle", this._localizer.Resolve("Budget'Label'New") },
                    { "viewLabel", this._localizer.Resolve("BudgetCard'Hover'View") },

                    { "emptyMessage", this._localizer.Resolve("Budget'Empty'Message") },
                    { "emptySubmessage", this._localizer.Resolve("Budget'Empty'Submessage") },

                    { "Budget'Allocations'Breakdown'Open", this._localizer.Resolve("Budget'Allocations'Breakdown'Open")},
                    { "Budget'Allocations'Breakdown'Closed", this._localizer.Resolve("Budget'Allocations'Breakdown'Closed")},
                    { "Item", this._localizer.Resolve("Item")},
                    { "StrategicTheme'Count", this._localizer.Resolve("StrategicTheme'Count")},
                    { "Story Estimate", this._localizer.Resolve("Story Estimate")},
                    { "Label'Applied'Estimate", this._localizer.Resolve("Label'Applied'Estimate")},
                    { "Label'Open Estimate", this._localizer.Resolve("Label'Open Estimate")},
                    { "Label'Applied'Open Estimate", this._localizer.Resolve("Label'Applied'Open Estimate")},
                    { "Project'Overlap Percentage", this._localizer.Resolve("Project'Overlap Percentage")},
                    { "Project'End Date", this._localizer.Resolve("Project'End Date")},
                    { "Label'Open Swag", this._localizer.Resolve("Label'Open Swag")},
                    { "Label'Applied'Swag", this._localizer.Resolve("Label'Applied'Swag")},
                    { "Label'Applied'Open Swag", this._localizer.Resolve("Label'Applied'Open Swag")}
                };
            }

            // Set outside the scope check so the view always finds both entries, even when no
            // scope is set.
            ViewData["budgets"] = budgets;
            ViewData["budgetCreationRight"] = budgetCreationRight;
            return View();
        }

        /// <summary>
        /// Looks up a live allocation by ID and logs its update. An unknown or dead allocation is
        /// skipped without an error, and the response is empty either way.
        /// </summary>
        public EmptyResult BudgetAllocationUpdated(string allocation)
        {
            var allocationDetails = _mappingBuilder.For<AllocationDetails>()
                .Where("ID", allocation)
                .WhereNotDead()
                .Retrieve().FirstOrDefault();

            if (allocationDetails != null)
            {
                _log.AllocationUpdated(allocationDetails);
            }

            return new EmptyResult();
        }

        /// <summary>
        /// Returns, as a JSON BudgetViewModel, the budget the service finds for the allocation
        /// token.
        /// </summary>
        public JsonResult GetUpdatedBudgetForAllocation(string allocation)
        {
            var result = this._budgetService.GetBudgetForAllocation(allocation);
            var asset = this._endowmentService.Endow(result).With<IBuildAViewModel<BudgetViewModel>>().Build();

            return Json(asset);
        }
        
        public JsonResult Create(CreateBudgetModel budget)
        {
            // Overwrites any scope sent by the client with the current primary scope, so the new
            // budget is created in the context scope.
            budget.scopeOidToken = this._contextManager.PrimaryScopeContext.Token;
            var result = this._budgetService.CreateBudget(budget);
            var asset = this._endowmentService.Endow(result).With<IBuildAViewModel<BudgetViewModel>>().Build();
            // Queried after CreateBudget, so allocations stored by the creation are found under
            // the new budget's token and passed to the BudgetCreated event.
            var allocations = _mappingBuilder.For<AllocationDetails>()
                .Where("Budget", result.OidToken)
                .WhereNotDead()
                .Retrieve();

            _log.BudgetCreated(result, allocations);

            return Json(asset);
        }

        public JsonResult Save(SaveBudgetModel budget)
        {
            // The details are read back after saving, so the filters and the returned model come
            // from the stored budget rather than the posted model.
            this._budgetService.SaveBudget(budget);
            var result = this._budgetService.GetBudgetDetails(budget.oidToken);
            // Both totals are nullable, so if either is null the sum is null and 0 is saved. For
            // example, closed 12 and open 8 give 20, while closed null and open 8 give 0.
            var totalEstimate = result.ClosedEstimateTotal + result.OpenEstimateTotal;
            // Writes the same estimate, date and scope-label filter values as DetailsGrid. The
            // Budget, applicable-scope and theme filters are not written here.
            _manager.GetResolver("BudgetDetailsGrid/Filter/BudgetEstimateTotal").SaveValue((totalEstimate ?? 0).Serialize());
            // The budget's end date becomes the maximum change date and its begin date the
            // minimum, both as ISO 8601 text, so the saved range matches the budget period.
            _manager.GetResolver("BudgetDetailsGrid/Filter/BudgetMaxChangeDate").SaveValue(result.EndDate.ToIso8601());
            _manager.GetResolver("BudgetDetailsGrid/Filter/BudgetMinChangeDate").SaveValue(result.BeginDate.ToIso8601());
            // A scope label equal to the null Oid token is saved as null rather than as that token
            // text.
            _manager.GetResolver("BudgetDetailsGrid/Filter/BudgetScopeLabel").SaveValue(result.ScopeLabel == Oid.Null.Token ? null : result.ScopeLabel);
            var asset = this._endowmentService.Endow(result).With<IBuildAViewModel<BudgetViewModel>>().Build();
            // Enum.Parse throws ArgumentException when the view model's strategy text names no
            // BudgetAllocationStrategy member. The response then fails even though the save has
            // already been stored.
            var allocationStrategy = (BudgetAllocationStrategy) System.Enum.Parse(typeof(BudgetAllocationStrategy), asset.AllocationStrategy);
            
            // BudgetAllocationStrategy has no manual strategy (only Scope and StrategicTheme, which the
            // BudgetAllocationStrategy rule enforces), so this test for one is never true.
            if (false)
            {
                var budgetViewStaleAllocationCount = new BudgetViewModelWithStaleAllocationCount(asset)
                {
                    StaleAllocationCount = this._budgetService.GetAllocationDiffCount(budget.oidToken)
                };

                return Json(budgetViewStaleAllocationCount);
            }

            return Json(asset);
        }

        /// <summary>
        /// Deletes by token and returns an empty body. Unlike creation and reallocation, nothing is
        /// logged for a deletion.
        /// </summary>
        public EmptyResult Delete(string oidToken)
        {
            _budgetService.DeleteBudget(oidToken);
            return new EmptyResult();
        }

        public JsonResult Reallocate(string oidToken)
        {
            // The reallocation is logged before the service runs, so the event is recorded even if
            // ReallocateBudget throws.
            _log.BudgetReallocated(oidToken);
            
            // ToList reads the returned allocation IDs once, before they are used as the ID
            // filter.
            var allocationIds = _budgetService.ReallocateBudget(oidToken).ToList();

            // Only live allocations among those IDs are fetched, and each one gets an
            // AllocationCreated event.
            var allocations = _mappingBuilder.For<AllocationDetails>()
                .Where("ID", allocationIds)
                .WhereNotDead()
                .Retrieve();

            if (allocations != null)
            {
                foreach (var allocationDetails in allocations)
                {
                    _log.AllocationCreated(allocationDetails);
                }
            }

            // The budget is read again after reallocating, so the returned model reflects the new
            // allocations.
            var result = this._budgetService.GetBudgetDetails(oidToken);
            return Json(this._endowmentService.Endow(result).With<IBuildAViewModel<BudgetViewModel>>().Build());
        }

        public JsonResult AllocationChanges(string oidToken)
        {
            // An event is logged only when at least one allocation differs. The client always
            // receives the count as { Count }, including zero.
            var syncCount = this._budgetService.GetAllocationDiffCount(oidToken);

            if (syncCount > 0)
            {
                _log.BudgetSyncShown(oidToken, syncCount);
            }

            return Json(new { Count = syncCount });
        }

        public PartialViewResult DetailsGrid(string budgetOidToken)
        {
            // Writes every BudgetDetailsGrid filter value for this budget before rendering,
            // including the budget token and applicable scopes that Save does not touch.
            var budget = this._budgetService.GetBudgetDetails(budgetOidToken);
            // Uses the same null-to-zero total rule as Save.
            var totalEstimate = budget.ClosedEstimateTotal + budget.OpenEstimateTotal;
            _manager.GetResolver("BudgetDetailsGrid/Filter/Budget").SaveValue(budgetOidToken);
            _manager.GetResolver("BudgetDetailsGrid/Filter/BudgetEstimateTotal").SaveValue((totalEstimate ?? 0).Serialize());
            _manager.GetResolver("BudgetDetailsGrid/Filter/BudgetMaxChangeDate").SaveValue(budget.EndDate.ToIso8601());
            _manager.GetResolver("BudgetDetailsGrid/Filter/BudgetMinChangeDate").SaveValue(budget.BeginDate.ToIso8601());
            _manager.GetResolver("BudgetDetailsGrid/Filter/BudgetScopeLabel").SaveValue(budget.ScopeLabel == Oid.Null.Token ? null : budget.ScopeLabel);
            _manager.GetResolver("BudgetDetailsGrid/Filter/BudgetApplicableScopes").SaveValue(budget.ApplicableScopes);

            // Strategic themes are written only for a StrategicTheme budget, compared by enum
            // name. For other strategies the theme filter is not written.
            if (budget.AllocationStrategy == BudgetAllocationStrategy.StrategicTheme.ToString())
            {
                _manager.GetResolver("BudgetDetailsGrid/Filter/BudgetApplicableStrategicThemes")
                    .SaveValue(budget.ApplicableStrategicThemes);
            }

            // The partial view gets the built model plus the raw allocation strategy and unit of
            // measure.
            ViewData["budget"] = this._endowmentService.Endow(budget).With<IBuildAViewModel<BudgetViewModel>>().Build();
            ViewData["allocationStrategy"] = budget.AllocationStrategy;
            ViewData["unitOfMeasure"] = budget.UnitOfMeasure;

            return PartialView();
        }
    }
}
