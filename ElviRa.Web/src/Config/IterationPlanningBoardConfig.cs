/*
 * Holds iteration planning board settings: the group-by choice, whether work item counts are
 * shown, and which columns fill the card's sides, header and tab.
 */
namespace ElviRa.Web.Config
{
    /// <summary>
    /// Settings structure for IterationPlanningBoard configuration
    /// </summary>
    public class IterationPlanningBoardConfig
    {
        public string GroupBy { get; set; }
        public bool IsWorkitemsCountEnabled { get; set; }

        public string CardLeftSideColumnName { get; set; }
        public string CardRightSideColumnName { get; set; }
        public string CardHeaderColumnName { get; set; }
        public string CardTabColumnName { get; set; }
    }
}
