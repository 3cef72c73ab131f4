/*
 * Collects progress-bar field models for a card: AddSummaryItems appends each batch in order to
 * one list, and SummaryItems returns that list typed as an enumerable.
 */
using System.Collections.Generic;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Models;

namespace ElviRa.Web.Gadgets.StoryBoard {
    public class CardSummary {
        private readonly IList<ProgressBarFieldViewModel> _summaryItems = new List<ProgressBarFieldViewModel>();

        public void AddSummaryItems(IEnumerable<ProgressBarFieldViewModel> models) => _summaryItems.AddRange(models);

        public IEnumerable<ProgressBarFieldViewModel> SummaryItems => _summaryItems;
    }
}
