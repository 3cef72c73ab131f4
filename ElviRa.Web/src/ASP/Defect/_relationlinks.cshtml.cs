using System.CodeDom.Compiler;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Web.WebPages;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Views;

namespace ASP {
  [GeneratedCode("RazorGenerator", "2.0.0.0")]
  [PageVirtualPath("~/Views/Defect/_relationlinks.cshtml")]
  public class _Views_Defect__relationlinks_cshtml : RazorViewPage<object> {
    public override void Execute() {
      var relations = (DefectRelationsViewModel) ViewData["relations"];

      var viewmodels = new object[] {
        relations.Tasks,
        relations.Tests,
        relations.UpstreamDependencies,
        relations.DownstreamDependencies,
        relations.Goals,
        relations.FoundInBuildRuns,
        relations.LastAffectedBuildRuns,
        relations.IncludedInBuildRuns,
        relations.BreaksWorkitems,
        relations.BlockingIssues,
        relations.BrokenByDefects,
        relations.Requests,
        relations.Issues,
        relations.ChangeSets,
        relations.Links,
        relations.Attachments,
        relations.SplitToDefects
      };

      WriteLiteral("\r\n\r\n\r\n<ul>\r\n");
      foreach (var viewmodel in viewmodels) {
        WriteLiteral("\t");
        Write(Html.Partial("_relationLink", new ViewDataDictionary { { "viewmodel", viewmodel } }));
        WriteLiteral("\r\n");
      }
      WriteLiteral("</ul>\r\n");
    }
  }
}
