namespace ElviRa.Domain.Enumerations
{
    /// <summary>
    /// <see cref="BudgetAmountType"/> are compliments of the <see cref="BudgetUnitOfMeasure"/>.
    /// </summary>
    public enum BudgetAmountType
    {
        /// <summary>
        /// Extends the unit of measure with Percentage and Currency.
        /// </summary>
        Points,
        Swag,
        Percentage,
        Currency,
    }

    public enum BudgetUnitOfMeasure
    {
        Points,
        Swag,
    }
}
