/*
 * Describes one color-list entry: a relation, its display name and its color values.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Gadgets
{
    public class TaskAndTestBoardColorListItem
    {
        public string Relation { get; set; }
        public string DisplayName { get; set; }
        public IEnumerable<TaskAndTestBoardColorListValue> Values { get; set; }
    }
}
