namespace ElviRa.Domain.Enumerations
{
    /// <summary>
    /// Strategic Theme Allocation and Scope Budget Allocation share a common set of enumerations.
    /// </summary>
    public enum BudgetAllocationStrategy : short
    {
        /// <summary>
        /// Scope comes first, so it is the default value 0.
        /// </summary>
        Scope,
        StrategicTheme
    }
}
