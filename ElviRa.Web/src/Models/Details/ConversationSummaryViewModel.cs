/*
 * Conversation summary with no members of its own; everything comes from BasicSummaryViewModel.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Web.Visibility;
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.Models.Details {
    [AssetType("Conversation")]
    public class ConversationSummaryViewModel : BasicSummaryViewModel { }
} 
