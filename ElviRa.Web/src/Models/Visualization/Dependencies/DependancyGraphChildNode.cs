/*
 * A graph child node that can be built empty or copied from any IDependancyGraphChildNode; id
 * mirrors OidToken.
 */
using System;

namespace ElviRa.Web.Models.Visualization.Dependencies
{
	public class DependancyGraphChildNode : IDependancyGraphChildNode
	{
		public DependancyGraphChildNode() {}

		/// <summary>
		/// Copies the six values once, so later changes to the source do not show here. For an
		/// EpicDTO source, estimate arrives already rounded from Swag, or as 1.
		/// </summary>
		public DependancyGraphChildNode(IDependancyGraphChildNode graphChildNode)
		{
			OidToken = graphChildNode.OidToken;
			name = graphChildNode.name;
			estimate = graphChildNode.estimate;
			TimeboxBeginDate = graphChildNode.TimeboxBeginDate;
			TimeboxEndDate = graphChildNode.TimeboxEndDate;
			color = graphChildNode.color;
		}

		public string OidToken { get; set; }

		public string id
		{
			get { return OidToken; }
		}

		public string name { get; set; }
		public double? estimate { get; set; }
		public DateTime? TimeboxBeginDate { get; set; }
		public DateTime? TimeboxEndDate { get; set; }
		public string color { get; set; }
	}
}
