namespace ElviRa.Web.DomainServices.Budgets {
    using System.Collections.Generic;
    using Models.Budget;
    using ElviRa.Web.Models;

    /// <summary>
    /// Represents a service that can calculate and manage calculated budget model
    /// </summary>
    public interface IBudgetService {
        /// <summary>
        /// Queries for all the budgets of the given project
        /// </summary>
        /// <param name="oidToken">Represents a project oid token</param>
        /// <returns>Budget models relative to project token</returns>
        IEnumerable<BudgetCardModel> GetBudgetCardsForProject(Oid oidToken);

        /// <summary>
        /// Creates and Saves a new budget into the database
        /// </summary>
        /// <param name="budget">A full budget container model</param>
        /// <returns>The newly or updated saved budget</returns>
        BudgetCardModel CreateBudget(CreateBudgetModel budget);

        /// <summary>
        /// Marks the Budget as a replan by setting the Decommitted relation to true
        /// </summary>
        /// <param name="budget">A full budget container model</param>
        void SaveBudget(SaveBudgetModel budget);

        /// <summary>
        /// Queries for an individual budget by its oid token
        /// </summary>
        /// <param name="oidToken">The budget oid token</param>
        /// <returns>A budget that matches the given token</returns>
        BudgetCardModel GetBudgetDetails(string oidToken);

        /// <summary>
        /// Deletes budget with the given oid token
        /// </summary>
        /// <param name="oidToken">Budget token to delete</param>
        void DeleteBudget(string oidToken);

        /// <summary>
        /// Queries for the budget by allocation oid token.
        /// This method is used with cost tracking panel to query for the budget directly by the oid token of the allocation the user is currently in.
        /// </summary>
        /// <param name="allocationOidToken">The allocation to query for</param>
        /// <returns>Budget that matches the given allocation</returns>
        BudgetCardModel GetBudgetForAllocation(string allocationOidToken);

        /// <summary>
        /// Reallocate the given budget with regards with changes in the project scope hierarchy
        /// </summary>
        /// <param name="budgetOidToken">Budget oid token</param>
        /// <returns>Collection of distinct orphan assets oid tokens</returns>
        IEnumerable<Oid> ReallocateBudget(string budgetOidToken);

        /// <summary>
        /// Queries for how many differences the budget has in the allocation list with regards to project scope hierarchy changes.
        /// </summary>
        /// <param name="budgetOidToken">Budget oid token</param>
        /// <returns>Number of differences between calculated allocations and saved allocations</returns>
        int GetAllocationDiffCount(string budgetOidToken);

        /// <summary>
        /// Queries for the given budget by its oid token
        /// </summary>
        /// <param name="budgetOidToken">The budget to query by</param>
        /// <returns>The budget that matches the budget token</returns>
        BudgetCardModel GetBudgetCard(string budgetOidToken);

        /// <summary>
        /// Queries for a list of programs that are in the projects scope hierarchy
        /// </summary>
        /// <param name="project">project(scope) to retrieve list of programs for</param>
        /// <returns>A list of programs that are in the projects scope hierarchy</returns>
        IList<Program> GetPrograms(string project);
    }
}
