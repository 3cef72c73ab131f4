using System.CodeDom.Compiler;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Web.WebPages;
using ElviRa.Web.Models.Details;

namespace ASP
{
    [GeneratedCode("RazorGenerator", "2.0.0.0")]
    [PageVirtualPath("~/Views/Member/relations.cshtml")]
    public class _Views_Member_relations_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Member_relations_cshtml() {
        }

        public override void Execute() {
            var relations = (MemberRelationsViewModel)ViewData["relations"];

            WriteLiteral("\r\n\r\n\r\n<div class=\"relations\">\r\n");

            var grids = new object[] {
                relations.OwnedStories,
                relations.ProjectMembership,
                relations.CustomeredStories,
                relations.OwnedProjects,
                relations.OwnedDefects,
                relations.OwnedTestSets,
                relations.MemberGroups,
                relations.Links,
                relations.Attachments
            };

            foreach (var grid in grids) {
                WriteLiteral("\t");
                Write(Html.Partial("_grid", new ViewDataDictionary { { "viewmodel", grid } }));
                WriteLiteral("\r\n");
            }

            WriteLiteral("</div>\r\n\r\n");
            Write(RenderScriptSite());
            WriteLiteral("\r\n");
        }
    }
}
