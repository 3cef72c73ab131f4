namespace ElviRa.Web.DomainServices.Budgets {
    using System.Collections.Generic;
    using ElviRa.Web.Models.Budget;

    /// <summary>
    /// Represents a service that can create a list of allocations to compare against, and save calculated allocations in the database.
    /// </summary>
    /// <remarks>
    /// The most common amongst the derived classes is to seperate allocations between "normal" and "advanced".
    /// In normal, only one item extends from "Allocation", whereas with advanced, more than one extends from the same parent.
    /// </remarks>
    public interface IAllocationStrategy {
        /// <summary>
        /// Queries for a list of all possible (normal) allocations to a scope, and (advanced) allocations to child scopes.
        /// </summary>
        /// <param name="scopeOidToken">Scope oid token to filter by</param>
        /// <returns>A concatenated list of allocations</returns>
        IEnumerable<IAllocation> CreateAllAllocations(string scopeOidToken, string program);

        /// <summary>
        /// Queries for all the calculated allocations and the saved allocations of the given budget's oid token and puts them in a list for querying for "diff allocations"
        /// with regards to project scope hierarchy changes.
        /// </summary>
        /// <param name="scopeOidToken">Scope oid token to retrieve possible allocations</param>
        /// <param name="budgetOidToken">Budget oid token</param>
        /// <returns>The allocations that differ between the two lists.</returns>
        IEnumerable<IAllocation> CreateDiffAllocations(string scopeOidToken, string budgetOidToken, string token);

        /// <summary>
        /// Saves the root allocations, whether that be normal or advanced, and all child allocations.
        /// </summary>
        /// <param name="allocations">List of allocations (parent and child)</param>
        /// <param name="budgetOid">Oid to save the allocation to</param>
        /// <param name="parentOid">Parent oid of the budget (if any), set to null by default</param>
        void SaveAllocations(IEnumerable<IAllocation> allocations, Oid budgetOid, Oid parentOid = null);
    }

    /// <summary>
    /// Picks the allocation strategy for a budget from the domain's BudgetAllocationStrategy value,
    /// so callers never choose between normal and advanced handling themselves.
    /// </summary>
    public interface IAllocationStrategyFactory {
        /// <summary>
        /// Returns the strategy that builds, diffs and saves allocations for the given setting; the
        /// factory contract itself says nothing about values without a strategy.
        /// </summary>
        IAllocationStrategy Create(ElviRa.Domain.Enumerations.BudgetAllocationStrategy strategy);
    }
}
