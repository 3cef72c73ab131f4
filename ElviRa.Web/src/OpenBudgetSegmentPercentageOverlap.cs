/*
 * Returns the share of an asset's remaining span, from the later of its begin and today up to its
 * end, that falls inside the budget window, rounded to two decimals.
 */
using System;

namespace ElviRa.Web
{
    public static class OpenBudgetSegmentPercentageOverlap
    {
        public static double Calculate(DateTime budgetBegin, DateTime budgetEnd, DateTime assetBegin, DateTime assetEnd, DateTime today)
        {
            if(budgetBegin > assetEnd || assetBegin > budgetEnd)
                return 0;

            var remainingAssetBegin = assetBegin > today ? assetBegin : today;
            var latestBegin = budgetBegin > remainingAssetBegin ? budgetBegin : remainingAssetBegin;
            var earliestEnd = budgetEnd < assetEnd ? budgetEnd : assetEnd;

            var overlap = earliestEnd - latestBegin;
            var remainingTotal = assetEnd - remainingAssetBegin;

            if(overlap <= TimeSpan.Zero || remainingTotal <= TimeSpan.Zero)
                return 0.00;

            // Only whole days count: an asset from Jan 1 to Jan 31, with today Jan 11 and a budget
            // from Jan 21 to Feb 28, gives 10 overlap days over 20 remaining days, so 0.5.
            return Math.Round(overlap.Days / ((double)remainingTotal.Days), 2);

        }
    }
}
