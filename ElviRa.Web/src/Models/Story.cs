/*
 * Holds a story's blocking issue tokens with their total count, plus what it was morphed into and
 * whether it was once an epic.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models
{
    public class Story : DTO
    {
        public List<string> BlockingIssues { get; set; }

        public int TotalBlockingIssuesCount { get; set; }

        [AttributeDefinition("MorphedInto")]
        public IList<string> MorphedInto { get; set; }

        [AttributeDefinition("WasAnEpic")]
        public bool WasAnEpic { get; set; }
    }
}
