/*
 * Maps a Scope for external actions: its dates, target estimate and swag, Oid-marked owner and
 * test suite, and lists of build projects, members, labels and workers.
 */
using System;
using System.Collections.Generic;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.DeliveryStream
{
    public class Scope : BaseExternalActionAssetDTO
    {
        /// <summary>
        /// BeginDate is non-nullable, while EndDate and both targets are nullable and may be unset.
        /// </summary>
        [AttributeDefinition("BeginDate")]
        public DateTime BeginDate { get; set; }

        [AttributeDefinition("EndDate")]
        public DateTime? EndDate { get; set; }

        [AttributeDefinition("TargetEstimate")]
        public double? TargetEstimate { get; set; }

        [AttributeDefinition("TargetSwag")]
        public double? TargetSwag { get; set; }

        [AttributeDefinition("BuildProjects")]
        public IList<string> BuildProjects { get; set; }

        [AttributeDefinition("Members")]
        public IList<string> Members { get; set; }

        [Oid, AttributeDefinition("Owner")]
        public string Owner { get; set; }

        [AttributeDefinition("ScopeLabels")]
        public IList<string> ScopeLabels { get; set; }

        [Oid, AttributeDefinition("TestSuite")]
        public string TestSuite { get; set; }

        [AttributeDefinition("Workers")]
        public IList<string> Workers { get; set; }
    }
}
