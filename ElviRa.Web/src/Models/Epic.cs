/*
 * A DTO that carries blocking issue strings and a total count, which is set separately from the
 * list.
 */
using System.Collections.Generic;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models
{
    public class Epic : DTO
    {
        public List<string> BlockingIssues { get; set; }

        public int TotalBlockingIssuesCount { get; set; }
    }
}
