/*
 * Test status DTO mapping Oid, name, colour and the Inactive attribute as IsClosed. Count,
 * IsInvalid and GraphicCount are not mapped; PlanSummaryModelMapper fills them while building a
 * plan's status summary.
 */
using System;
using Newtonsoft.Json;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models
{
    [AssetType("TestStatus")]
    public class TestStatus
    {
        public TestStatus()
        {
        }

        /// <summary>
        /// Copies only OidToken, Name and IsClosed; ColorName and the three counters keep their
        /// defaults.
        /// </summary>
        public TestStatus(TestStatus status)
        {
            OidToken = status.OidToken;
            Name = status.Name;
            IsClosed = status.IsClosed;
        }

        [Oid]
        public string OidToken { get; set; }

        [AttributeDefinition("Name")]
        public string Name { get; set; }

        [AttributeDefinition("Inactive")]
        public Boolean IsClosed { get; set; }

        public int Count { get; set; }

        public bool IsInvalid { get; set; }

        /// <summary>
        /// Count that is drawn, which can differ from Count when invalid or closed statuses are
        /// folded into another entry.
        /// </summary>
        public int GraphicCount { get; set; }

        [AttributeDefinition("ColorName")]
        public string ColorName { get; set; }
    }
}
