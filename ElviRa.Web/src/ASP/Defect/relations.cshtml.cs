using System.CodeDom.Compiler;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Web.WebPages;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Views;

namespace ASP {
  [GeneratedCode("RazorGenerator", "2.0.0.0")]
  [PageVirtualPath("~/Views/Defect/relations.cshtml")]
  public class _Views_Defect_relations_cshtml : RazorViewPage<object> {
    public override void Execute() {
      var relations = (DefectRelationsViewModel) ViewData["relations"];

      WriteLiteral("\r\n\r\n\r\n<div class=\"relations\">\r\n");
      WriteGridLine(relations.Tasks);
      WriteGridLine(relations.Tests);
      WriteGridLine(relations.UpstreamDependencies);
      WriteGridLine(relations.DownstreamDependencies);
      WriteGridLine(relations.Goals);
      WriteGridLine(relations.FoundInBuildRuns);
      WriteGridLine(relations.LastAffectedBuildRuns);
      WriteGridLine(relations.IncludedInBuildRuns);
      WriteGridLine(relations.BreaksWorkitems);
      WriteGridLine(relations.BlockingIssues);
      WriteGridLine(relations.BrokenByDefects);
      WriteGridSpan("own-requests-grid", relations.Requests);
      WriteGridSpan("inherited-requests-grid", relations.InheritedRequests);
      WriteGridLine(relations.Issues);
      WriteGridLine(relations.ChangeSets);
      WriteGridSpan("own-links-grid", relations.Links);
      WriteGridSpan("inherited-links-grid", relations.RequestsLinks);
      WriteGridLine(relations.Attachments);
      WriteGridLine(relations.SplitToDefects);
      WriteLiteral("</div>\r\n\r\n");
      Write(RenderScriptSite());
      WriteLiteral("\r\n");
    }

    private void WriteGridLine(object viewmodel) {
      WriteLiteral("\t");
      WriteGrid(viewmodel);
      WriteLiteral("\r\n");
    }

    private void WriteGridSpan(string cssClass, object viewmodel) {
      WriteLiteral("\t<span class=\"" + cssClass + "\">");
      WriteGrid(viewmodel);
      WriteLiteral("</span>\r\n");
    }

    private void WriteGrid(object viewmodel) {
      Write(Html.Partial("_grid", new ViewDataDictionary { { "viewmodel", viewmodel } }));
    }
  }
}
