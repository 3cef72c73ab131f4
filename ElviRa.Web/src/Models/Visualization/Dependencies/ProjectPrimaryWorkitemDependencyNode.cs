/*
 * A PrimaryWorkitem as a node in a dependency graph, with name, scope, estimate and timebox dates
 * loaded through attribute definitions. The color is not mapped and is set by the caller.
 */
using System;
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Models.Visualization.Dependencies
{
    [AssetType("PrimaryWorkitem")]
    public class ProjectPrimaryWorkitemDependencyNode : DTO, IDependancyGraphChildNode
    {
        public string id
        {
            get
            {
                return OidToken;
            }
        }

        [AttributeDefinition("Name")]
        public string name { get; set; }

		#pragma warning disable
        /// <summary>
        /// Write-only mapping target. It stores the raw estimate that estimate exposes in rounded
        /// form.
        /// </summary>
        [AttributeDefinition("Estimate")]
        public double? EstimateSetting { set { _estimate = value; } }
		#pragma warning restore

        [AttributeDefinition("Scope")]
        public string Scope { get; set; }

        private double? _estimate;

        public double? estimate
        {
            get
            {
                // Rounds to two decimals, so 3.14159 becomes 3.14. A missing estimate stays null.
                return _estimate == null ? null : Math.Round(_estimate.Value, 2);
            }
        }

        [AttributeDefinition("Timebox.BeginDate")]
        public DateTime? TimeboxBeginDate { get; set; }

        [AttributeDefinition("Timebox.EndDate")]
        public DateTime? TimeboxEndDate { get; set; }

        public string color { get; set; }
    }
}
