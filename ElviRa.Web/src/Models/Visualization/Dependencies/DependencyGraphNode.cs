/*
 * A dependency graph node that can be built empty or copied from any IDependencyGraphNode, with
 * its children passed in separately. Its link properties are computed from OidToken on each read.
 * They use a URL resolver fetched from the service locator on first use and then cached for the
 * instance.
 */
using System.Collections.Generic;
using ElviRa.Web.Helpers;

namespace ElviRa.Web.Models.Visualization.Dependencies
{
	public class DependencyGraphNode : IDependencyGraphNode
	{
		public DependencyGraphNode() {}

		/// <summary>
		/// InScope, EstimateSetting and BlockingIssueCount are not copied and keep their defaults.
		/// The estimate copied is the value the source has already computed.
		/// </summary>
		public DependencyGraphNode(IDependencyGraphNode node, IEnumerable<IDependancyGraphChildNode> children)
		{
			OidToken = node.OidToken;
			AssetType = node.AssetType;
			name = node.name;
			TimeboxBeginDateLong = node.TimeboxBeginDateLong;
			TimeboxEndDateLong = node.TimeboxEndDateLong;
			HasBlockingIssues = node.HasBlockingIssues;
			estimate = node.estimate;
			InJeopardy = node.InJeopardy;
			Scope = node.Scope;
			this.children = children;
			number = node.number;
			color = node.color;
		}

		private IUrlResolver _resolver;
		protected IUrlResolver Resolver
		{
			get { return _resolver ?? (_resolver = ServiceLocator.Locator.Resolve<IUrlResolver>()); }
		}

		public string HoverHref
		{
			get { return Resolver.HoverPath(OidToken); }
		}

		public string BlockingIssueIconHref
		{
            get { return PathHelpers.ImagePath("svg/blocking-issues.svg"); }
		}

		public string BlockingIssuesPath
		{
			get { return Resolver.BlockingIssuesPath(OidToken); }
		}

		public string EpicChildrenIconHref
		{
            get { return PathHelpers.ImagePath("svg/magnifying-glass-white.svg"); }
		}

		public string EpicChildrenPath
		{
			// Builds the URL of the EpicChildrenPage action on the ProjectDependencies controller,
			// passing OidToken as the oidToken route value.
			get { return Resolver.MvcAction("EpicChildrenPage", "ProjectDependencies", new { oidToken = OidToken }); }
		}

		public string id
		{
			get { return OidToken; }
		}

		public bool InScope { get; set; }
		public string Scope { get; set; }
		public string OidToken { get; set; }
		public string AssetType { get; set; }
		public string name { get; set; }
		public string number { get; set; }
		/// <summary>
		/// Stored on its own; in this class, estimate is not derived from it.
		/// </summary>
		public double? EstimateSetting { get; set; }
		public long TimeboxBeginDateLong { get; set; }
		public long TimeboxEndDateLong { get; set; }
		public int? BlockingIssueCount { private get; set; }
		public bool HasBlockingIssues { get; set; }
		public double? estimate { get; set; }
		public bool InJeopardy { get; set; }
		public IEnumerable<IDependancyGraphChildNode> children { get; set; }
		public string color { get; set; }
    }
}
