/*
 * Holds request board customizer state: the selectable columns as text and value pairs, the chosen
 * left, right and tab columns, group-by and color-by relation lists, the request policy, a card
 * count flag, localized text and the update URL.
 */
using System.Collections.Generic;
using ElviRa.Web.Gadgets;

namespace ElviRa.Web.Models
{
    public class RequestBoardCustomizerViewModel
    {
        public IEnumerable<Column> PossibleColumns { get; set; }
        public string LeftSideColumnName { get; set; }
        public string RightSideColumnName { get; set; }
        public string TabColumnName { get; set; }
        public string UpdateUrl { get; set; }

        public List<RequestBoardPivotList> GroupByRelations { get; set; }

        public List<RequestBoardPivotList> ColorByRelations { get; set; }

        public string RequestPolicy { get; set; }

        public bool IsCardCountEnabled { get; set; }

        public IDictionary<string,string> LocalizedStaticValues { get; set; }
        
        public class Column
        {
            public string Text { get; set; }
            public string Value { get; set; }
        }
    }
}
