/*
 * One selected filter key together with its chosen values.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Models
{
    public class MoreFiltersSelection
    {
        public string Key { get; set; }
        public IEnumerable<string> Values { get; set; }
    }
}
