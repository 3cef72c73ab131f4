/*
 * Carries display data for a progress bar: an id and visibility flag, closed and total estimates
 * as text, optional begin and end dates and budget segment, a budget amount type, and tooltip
 * texts for time, estimate, budget, closed estimate and overage.
 */
namespace ElviRa.Web.Models
{
    using System;
    using ElviRa.Domain.Enumerations;

    /// <summary>
    /// Progress Bar View Model
    /// </summary>
    public class ProgressBarViewModel
    {
        public Guid ID { get; set; }

        public bool IsProgressBarVisible { get; set; }

        public string ClosedEstimate { get; set; }

        public string TotalEstimate { get; set; }

        public string TimeTooltip { get; set; }

        public DateTime? BeginDate { get; set; }

        public DateTime? EndDate { get; set; }

        public double? BudgetSegment { get; set; }

        public BudgetAmountType AmountType { get; set; }

        public string EstimateTooltip { get; set; }

        public string BudgetTooltip { get; set; }

        public string ClosedEstimateTooltip { get; set; }

        public string OverageTooltip { get; set; }
    }
}
