/*
 * Emits budget telemetry through an EventSource. Each public method is marked NonEvent and
 * flattens a budget or allocation model into simple values. It adds the environment fields, the
 * current member and role, the machine name and the request ID from a freshly resolved web request
 * service. It then hands everything to a private Event method that forwards it unchanged to
 * WriteEvent under the same ID. Budget creation writes one budget event and then one
 * allocation-created event per allocation, all sharing the request ID.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Globalization;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Budget;

namespace ElviRa.Web.EventTracing {
    /// <summary>
    /// Trace sessions find this source by this name, and EventSource derives the provider GUID from
    /// it, so renaming it detaches existing listeners.
    /// </summary>
    [EventSource(Name = "V1-EventSource-Budget")]
    public class BudgetEventSource : EventSource
    {
        /// <summary>
        /// These are read on every event call and not cached here, so each event carries the values
        /// current at the moment it is written.
        /// </summary>
        private readonly IEnvironment _environment;
        private readonly IUserService _userService;

        /// <summary>
        /// The two dependencies supply the environment and user fields that are appended to every
        /// event this source writes.
        /// </summary>
        public BudgetEventSource(IEnvironment environment, IUserService userService)
        {
            _environment = environment;
            _userService = userService;
        }

        /// <summary>
        /// NonEvent keeps this public overload out of the event schema; it only reduces the model
        /// to strings, ints and bools, which WriteEvent payloads can carry.
        /// </summary>
        [NonEvent]
        public void AllocationCreated(AllocationDetails allocationDetails)
        {
            // Resolved on each call, so the request ID belongs to whichever request is active when
            // the event is written.
            var webRequestService    = Locator.Resolve<IWebRequestService>();
            var budget_BudgetId      = allocationDetails.Budget;
            var assetId              = allocationDetails.OidToken;
            var strategyHierarchy    = allocationDetails.HierarchyCount;
            var strategyAllocation   = allocationDetails.BudgetAllocationStrategy;
            // True when the allocation's asset token equals the null Oid token, meaning the
            // allocation points at no asset.
            var noneAllocation       = allocationDetails.Asset == Oid.Null.Token;

            AllocationCreated(budget_BudgetId, assetId, strategyHierarchy, strategyAllocation, noneAllocation,
                              _environment.IsTrial, _environment.Edition, _environment.Version, _environment.InstanceName, Environment.MachineName,
                              _userService.MemberId, _userService.MemberRole, webRequestService.RequestID);
        }

        /// <summary>
        /// EventSource builds the schema from this signature, so the ID in the attribute must equal
        /// the first WriteEvent argument and the parameter order must equal the payload order.
        /// </summary>
        [Event(1)]
        void AllocationCreated(string budget_BudgetId, string assetID, int budget_AllocationHierarchyCount, string budget_AllocationStrategy, bool budget_IsNoneAllocation,
                                      bool env_IsTrial, string env_edition, string env_version, string env_instanceName, string env_serverName,
                                      string env_user_member, string user_role, string requestID)
        {
            // Thirteen values go through the params object[] overload of WriteEvent, which boxes
            // each int and bool.
            WriteEvent(1,
                        budget_BudgetId, assetID, budget_AllocationHierarchyCount, budget_AllocationStrategy, budget_IsNoneAllocation,
                        env_IsTrial, env_edition, env_version, env_instanceName, env_serverName,
                        env_user_member, user_role, requestID);

        }

        [NonEvent]
        public void AllocationUpdated(AllocationDetails allocationDetails)
        {
            var webRequestService               = Locator.Resolve<IWebRequestService>();
            var budget_BudgetId                 = allocationDetails.Budget;
            var assetId                         = allocationDetails.OidToken;
            var strategyHierarchy               = allocationDetails.HierarchyCount;
            var strategyAllocation              = allocationDetails.BudgetAllocationStrategy;
            // The cleared flag is true when EstimateAmount has a value and false when it is null.
            var amountCleared                   = allocationDetails.EstimateAmount.HasValue;
            var noneAllocation                  = allocationDetails.Asset == Oid.Null.Token;
            // Sent in event 2 as the count of parent allocations that have an estimate.
            var hierarchyWithEstimatesCount     = allocationDetails.HierarchyWithEstimateCount;

            AllocationUpdated(budget_BudgetId, assetId, strategyHierarchy, strategyAllocation, amountCleared, noneAllocation, hierarchyWithEstimatesCount,
                              _environment.IsTrial, _environment.Edition, _environment.Version, _environment.InstanceName, Environment.MachineName,
                              _userService.MemberId, _userService.MemberRole, webRequestService.RequestID);
        }

        /// <summary>
        /// Event 2 inserts the cleared flag and the estimate count between the allocation fields
        /// and the environment fields; moving any parameter changes the payload layout that readers
        /// decode.
        /// </summary>
        [Event(2)]
        void AllocationUpdated(string budget_BudgetId, string assetID, int budget_AllocationHierarchyCount, string budget_AllocationStrategy, bool budget_EstimateAmountCleared, bool budget_IsNoneAllocation, int budget_ParentAllocationsWithEstimateCount,
                                      bool env_IsTrial, string env_edition, string env_version, string env_instanceName, string env_serverName,
                                      string env_user_member, string user_role, string requestID)
        {
            // Fifteen values here, in the same order as the parameters above.
            WriteEvent(2,
                        budget_BudgetId, assetID, budget_AllocationHierarchyCount, budget_AllocationStrategy, budget_EstimateAmountCleared, budget_IsNoneAllocation, budget_ParentAllocationsWithEstimateCount,
                        env_IsTrial, env_edition, env_version, env_instanceName, env_serverName,
                        env_user_member, user_role, requestID);
        }

        /// <summary>
        /// Writes event 3 for the budget, then event 1 once per allocation; an empty sequence
        /// yields only the budget event.
        /// </summary>
        [NonEvent]
        public void BudgetCreated(BudgetCardModel budgetCardModel, IEnumerable<Web.Models.Budget.AllocationDetails> allocationDetails)
        {
            var webRequestService               = Locator.Resolve<IWebRequestService>();
            var budgetID                        = budgetCardModel.OidToken;
            var allocationStrategy              = budgetCardModel.AllocationStrategy;
            var amountType                      = budgetCardModel.AmountTypeValue;
            var currencyType                    = budgetCardModel.CurrencyType;
            // Converted with the invariant culture so the text is the same on any server locale; a
            // count of 12 is sent as "12".
            var scopeHierarchyCount             = budgetCardModel.ScopeHierarchyCount.ToString(CultureInfo.InvariantCulture);
            // Length is the whole span in days with its fractional part: thirty days and twelve
            // hours becomes "30.5". An end before the begin gives a negative number.
            var length                          = (budgetCardModel.EndDate - budgetCardModel.BeginDate).TotalDays.ToString(CultureInfo.InvariantCulture);

            // The budget's OidToken travels in the parameter named assetID.
            BudgetCreated(budgetID, allocationStrategy, amountType, currencyType, scopeHierarchyCount, length,
                              _environment.IsTrial, _environment.Edition, _environment.Version, _environment.InstanceName, Environment.MachineName,
                              _userService.MemberId, _userService.MemberRole, webRequestService.RequestID);

            // Output all the Allocations

            foreach (var allocation in allocationDetails)
            {
                // Same field mapping as the public AllocationCreated, but it reuses the request
                // service resolved above instead of resolving one per allocation.
                var budget_BudgetId                 = allocation.Budget;
                var assetId                         = allocation.OidToken;
                var strategyHierarchy               = allocation.HierarchyCount;
                var strategyAllocation              = allocation.BudgetAllocationStrategy;
                var noneAllocation                  = allocation.Asset == Oid.Null.Token;

                AllocationCreated(budget_BudgetId, assetId, strategyHierarchy, strategyAllocation, noneAllocation,
                                  _environment.IsTrial, _environment.Edition, _environment.Version, _environment.InstanceName, Environment.MachineName,
                                  _userService.MemberId, _userService.MemberRole, webRequestService.RequestID);
            }
        }

        /// <summary>
        /// Scope count and length arrive already formatted, so event 3 records them as string
        /// fields, not numbers.
        /// </summary>
        [Event(3)]
        void BudgetCreated(string assetID, string budget_AllocationStrategy, string budget_AmountType, string budget_CurrencyType, string budget_ScopeHierarchyCount, string budget_Length,
                                bool env_IsTrial, string env_edition, string env_version, string env_instanceName, string env_serverName,
                                string env_user_member, string user_role, string requestID)
        {
            WriteEvent(3,
                        assetID, budget_AllocationStrategy, budget_AmountType, budget_CurrencyType, budget_ScopeHierarchyCount, budget_Length,
                        env_IsTrial, env_edition, env_version, env_instanceName, env_serverName,
                        env_user_member, user_role, requestID);
        }

        [NonEvent]
        public void BudgetSyncShown(string budgetId, int allocationDiffCount)
        {
            var webRequestService               = Locator.Resolve<IWebRequestService>();

            // The budget ID goes into the assetID field of event 4, next to the number of
            // allocations that differ.
            BudgetSyncShown(budgetId, allocationDiffCount,
                            _environment.IsTrial, _environment.Edition, _environment.Version, _environment.InstanceName, Environment.MachineName,
                            _userService.MemberId, _userService.MemberRole, webRequestService.RequestID);
        }

        [Event(4)]
        void BudgetSyncShown(string assetID, int budget_AllocationDiffCount,
                                      bool env_IsTrial, string env_edition, string env_version, string env_instanceName, string env_serverName,
                                      string env_user_member, string user_role, string requestID)
        {
            WriteEvent(4,
                        assetID, budget_AllocationDiffCount,
                        env_IsTrial, env_edition, env_version, env_instanceName, env_serverName,
                        env_user_member, user_role, requestID);
        }

        [NonEvent]
        public void BudgetReallocated(string oidToken)
        {
            var webRequestService               = Locator.Resolve<IWebRequestService>();

            // Event 5 carries only the token plus the shared environment, user and request fields.
            BudgetReallocated(oidToken, _environment.IsTrial, _environment.Edition, _environment.Version, _environment.InstanceName, 
                              Environment.MachineName, _userService.MemberId, _userService.MemberRole, webRequestService.RequestID);
        }

        [Event(5)]
        void BudgetReallocated(string assetID, bool env_IsTrial, string env_edition, string env_version, string env_instanceName, string env_serverName,
                               string env_user_member, string user_role, string requestID)
        {
            WriteEvent(5, assetID,
                        env_IsTrial, env_edition, env_version, env_instanceName, env_serverName,
                        env_user_member, user_role, requestID);
        }
    }
}
