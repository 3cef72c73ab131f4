/*
 * Carries the settings shown by the epic board customizer. These include the column choices, the
 * pivot lists for grouping and coloring, the card aging and rollup flags, and the card-sum option,
 * plus the URL the form posts its changes to.
 */
using System.Collections.Generic;
using ElviRa.Web.Config;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Gadgets.StoryBoard;

namespace ElviRa.Web.Models {
    public class EpicBoardCustomizerViewModel {
        /// <summary>
        /// PossibleColumns are the choices offered, and the three column-name properties below hold
        /// the values currently picked for each board position.
        /// </summary>
        public IEnumerable<Column> PossibleColumns { get; set; }
        public string LeftSideColumnName { get; set; }
        public string RightSideColumnName { get; set; }
        public string TabColumnName { get; set; }
        public string UpdateUrl { get; set; }
        public EpicBoardPivotListItem EpicBoardStatusPivotList { get; set; }
        public EpicBoardPivotList AllEpicBoardPivotLists { get; set; }
        public List<EpicBoardPivotList> GroupByRelations { get; set; }
        public List<EpicBoardPivotList> ColorByRelations { get; set; }
        public bool ReversePivotListOrder { get; set; }
        public bool IsNoneGroupedOnBottom { get; set; }
        public string EpicPolicy { get; set; }
        public IDictionary<string, string> LocalizedStaticValues { get; set; }
        
        public bool IsRollupState { get; set; }
        public bool IsCardAgingEnabled { get; set; }
        public CycleRanges CycleRanges { get; set; }
        
        /// <summary>
        /// SumOfCardsBy is the current choice; SumOfCardsByOptions maps each option to the label
        /// shown for it.
        /// </summary>
        public SumOfCardsByOption SumOfCardsBy { get; set; }
        public IDictionary<SumOfCardsByOption, string> SumOfCardsByOptions { get; set; }
        
        /// <summary>
        /// A text and value pair, as used for one entry of a selection list.
        /// </summary>
        public class Column {
            public string Text { get; set; }
            public string Value { get; set; }
        }
    }
}
