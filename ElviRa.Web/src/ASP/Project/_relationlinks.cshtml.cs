using System.CodeDom.Compiler;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Web.WebPages;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Views;

namespace ASP
{
    [GeneratedCode("RazorGenerator", "2.0.0.0")]
    [PageVirtualPath("~/Views/Project/_relationlinks.cshtml")]
    public class _Views_Project__relationlinks_cshtml : RazorViewPage<object>
    {
        private const string RelationLinkPartial = "_relationLink";

        public override void Execute()
        {
            var relations = (ProjectRelationsViewModel)ViewData["relations"];

            WriteLiteral("\r\n\r\n\r\n<ul>\r\n");
            WriteRelationLink(relations.ChildProjects);
            WriteRelationLink(relations.ProjectMembers);
            WriteRelationLink(relations.Iterations);
            WriteRelationLink(relations.Programs);
            WriteRelationLink(relations.Stories);
            WriteRelationLink(relations.Defects);
            WriteRelationLink(relations.TestSets);
            WriteRelationLink(relations.Issues);
            WriteRelationLink(relations.Requests);
            WriteRelationLink(relations.Retrospectives);
            WriteRelationLink(relations.Goals);
            WriteRelationLink(relations.BuildProjects);
            WriteRelationLink(relations.RegressionTests);
            WriteRelationLink(relations.Links);
            WriteRelationLink(relations.Attachments);
            WriteLiteral("</ul>\r\n");
        }

        private void WriteRelationLink(object viewModel)
        {
            WriteLiteral("\t");
            var viewData = new ViewDataDictionary();
            viewData.Add("viewmodel", viewModel);
            Write(Html.Partial(RelationLinkPartial, viewData));
            WriteLiteral("\r\n");
        }
    }
}
