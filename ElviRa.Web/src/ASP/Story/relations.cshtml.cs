using System.CodeDom.Compiler;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Web.WebPages;
using ElviRa.Web.Models.Details;

namespace ASP
{
	[GeneratedCode("RazorGenerator", "2.0.0.0")]
	[PageVirtualPath("~/Views/Story/relations.cshtml")]
	public class _Views_Story_relations_cshtml : ElviRa.Web.Views.RazorViewPage<object>
	{
		public _Views_Story_relations_cshtml()
		{
		}

		public override void Execute()
		{
			var relations = (StoryRelationsViewModel)ViewData["relations"];
			string oidToken = (string)ViewData["oidToken"];

			WriteLiteral("\r\n\r\n\r\n<div class=\"relations\">\r\n");
			WriteGridLine(relations.Tasks);
			WriteGridLine(relations.Tests);
			WriteGridLine(relations.UpstreamDependencies);
			WriteGridLine(relations.DownstreamDependencies);
			WriteGridLine(relations.Issues);
			WriteGridLine(relations.BlockingIssues);
			WriteLiteral("\t<span class=\"own-requests-grid\">");
			WriteGrid(relations.Requests);
			WriteLiteral("</span>\r\n");
			WriteLiteral("\t<span class=\"inherited-requests-grid\">");
			WriteGrid(relations.InheritedRequests);
			WriteLiteral("</span>\r\n");
			WriteGridLine(relations.AffectedByDefects);
			WriteGridLine(relations.ChangeSets);
			WriteGridLine(relations.Goals);
			WriteGridLine(relations.LastAffectedBuildRuns);
			WriteGridLine(relations.AffectedBuildRuns);
			WriteLiteral("\t<span class=\"own-links-grid\">");
			WriteGrid(relations.Links);
			WriteLiteral("</span>\r\n");
			WriteLiteral("\t<span class=\"inherited-links-grid\">");
			WriteGrid(relations.RequestsLinks);
			WriteLiteral("</span>\r\n");
			WriteGridLine(relations.Attachments);
			WriteGridLine(relations.SplitToStories);
			WriteLiteral("</div>\r\n\r\n");
			Write(RenderScriptSite());
			WriteLiteral("\r\n");
		}

		private void WriteGridLine(object viewModel)
		{
			WriteLiteral("\t");
			WriteGrid(viewModel);
			WriteLiteral("\r\n");
		}

		private void WriteGrid(object viewModel)
		{
			Write(Html.Partial("_grid", new ViewDataDictionary { { "viewmodel", viewModel } }));
		}
	}
}
