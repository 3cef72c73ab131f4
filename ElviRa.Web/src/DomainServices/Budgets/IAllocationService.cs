namespace ElviRa.Web.DomainServices.Budgets {
    using System.Collections.Generic;
    using ElviRa.Web.Models.Budget;

    /// <summary>
    /// Represents a service that can retrieve a set of assets that budget can be allocated to and a set of assets that are already allocated to the budget.
    /// </summary>
    public interface IAllocationService<T> where T : IAllocationSource {
        /// <summary>
        /// Queries for all the assets that a budget can be allocated to.
        /// This method will retrieve planning levels from upper down till it reach a complete planning level then it will
        /// return all assets that are possible to be allocated to a budget.
        /// </summary>
        /// <param name="scopeOidToken">Scope oid token</param>
        /// <param name="scopeLabelOidToken">Scope label oid token</param>
        /// <returns>List of assets that can be allocated to a budget</returns>
        IList<IAllocation> GetAvailableSources(string scopeOidToken, string scopeLabelOidToken);

        /// <summary>
        /// Queries for all the assets that are currently allocated to a budget
        /// </summary>
        /// <param name="budgetOidToken">Budget oid token</param>
        /// <returns>List of assets currently allocated to a budget</returns>
        IList<IAllocation> GetExistingSources(string budgetOidToken);
    }
}
