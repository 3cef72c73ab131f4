using System.CodeDom.Compiler;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Web.WebPages;
using ElviRa.Web.Models.Details;

namespace ASP
{
	[GeneratedCode("RazorGenerator", "2.0.0.0")]
	[PageVirtualPath("~/Views/Story/_relationlinks.cshtml")]
	public class _Views_Story__relationlinks_cshtml : ElviRa.Web.Views.RazorViewPage<object>
	{
		public _Views_Story__relationlinks_cshtml()
		{
		}

		public override void Execute()
		{
			WriteLiteral("\r\n");
			var relations = (StoryRelationsViewModel)ViewData["relations"];

			WriteLiteral("\r\n\r\n\r\n<ul>\r\n");
			WriteRelationLink(relations.Tasks);
			WriteRelationLink(relations.Tests);
			WriteRelationLink(relations.UpstreamDependencies);
			WriteRelationLink(relations.DownstreamDependencies);
			WriteRelationLink(relations.Issues);
			WriteRelationLink(relations.BlockingIssues);
			WriteRelationLink(relations.Requests);
			WriteRelationLink(relations.AffectedByDefects);
			WriteRelationLink(relations.ChangeSets);
			WriteRelationLink(relations.Goals);
			WriteRelationLink(relations.LastAffectedBuildRuns);
			WriteRelationLink(relations.AffectedBuildRuns);
			WriteRelationLink(relations.Links);
			WriteRelationLink(relations.Attachments);
			WriteRelationLink(relations.SplitToStories);
			WriteLiteral("</ul>\r\n\r\n");
		}

		private void WriteRelationLink(object viewModel)
		{
			WriteLiteral("\t");
			Write(Html.Partial("_relationLink", new ViewDataDictionary { { "viewmodel", viewModel } }));
			WriteLiteral("\r\n");
		}
	}
}
