#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.Web.Mvc.Html;
    using System.Web.WebPages;
    using System.Web.WebPages.Instrumentation;
    using ElviRa.Web.DomainServices;
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.IterationScheduling;

    [System.CodeDom.Compiler.GeneratedCode("RazorGenerator", "2.0.0.0")]
    [PageVirtualPath("~/Views/IterationScheduling/team-summary.cshtml")]
    public class _Views_IterationScheduling_team_summary_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_IterationScheduling_team_summary_cshtml()
        {
        }

        public override void Execute()
        {
            WriteLiteral("\r\n\r\n");
            var team = (ITeamWorkAdapter)ViewData["team"];
            var estimateProgressBar = (ITeamWorkProgressBar)ViewData["estimateProgressBar"];
            var isActiveFilter = (bool)ViewData["isActiveFilter"];
            WriteLiteral("\r\n\r\n\r\n<div");
            WriteAttr("class",
                Part("", "team-box", true),
                Part(" ", isActiveFilter ? "active-team" : null),
                Part(" ", "team-dropzone", true));
            WriteAttr("_v1_asset", Part("", team.OidToken));
            WriteLiteral(" _v1_type=\"Team\""
                + "\r\n\t dragsourceimgsrc=\"V1.Gadgets.GetDragIcon(drag.sourceelement)\""
                + "\r\n\t dragtarget=\"V1.Gadgets.Grid.DragTargetOn(this,drag,pagex,pagey,{Story:true,Defect:true,TestSet:true,Epic:true})\""
                + "\r\n\t ondragmarktarget=\"V1Next.entryPoints.IterationScheduling.DragMarkTarget(marking, drag)\""
                + "\r\n\t ondragdrop=\"V1Next.entryPoints.IterationScheduling.DragDropTeamAndTimebox(this,drag)\""
                + ">\r\n    <div class=\"team-box-team-name-container\">\r\n        <div");
            WriteAttr("class",
                Part("", "team-name", true),
                Part(" ", team.OidToken != "NULL" ? "asset-hover" : ""),
                Part(" ", team.IsClosed ? "closed" : null));
            WriteLiteral(" data-hoverhref=\"");
            Write(UrlResolver.HoverPath(team.OidToken));
            WriteLiteral("\">");
            Write(team.Name);
            WriteLiteral("</div>\r\n    </div>\r\n\r\n    <div class=\"team-box-team-summary-container\">\r\n\t    <div class=\"summary-value team planned\">\r\n");

            if (team.IsLocked)
            {
                WriteLiteral("\t\t\t\t<span class=\"summary-icon\"");
                WriteAttr("title", Part("", l("Timebox'Lock'Description")));
                WriteLiteral(">\r\n\t\t\t\t\t");
                Write(Html.Partial("_icon", new IconModel("locked", l("Timebox'Lock'Description"))));
                WriteLiteral("\r\n\t\t\t\t</span>\r\n");
            }
            else
            {
                WriteLiteral("\t\t\t\t<span class=\"summary-icon\"></span>\r\n");
            }

            WriteLiteral("\t\t    <span class=\"val\">\r\n\t\t\t\t");
            Write(Math.Round(team.PlannedEstimate.GetValueOrDefault()).ToString("F0"));
            WriteLiteral("\r\n\t\t    </span>\r\n\t    </div>\r\n\t    <div class=\"summary-value team completed\">\r\n\t\t    <span class=\"val\">\r\n\t\t\t\t");
            Write(team.PrimaryWorkItemClosedEstimate.HasValue ? Math.Round(team.PrimaryWorkItemClosedEstimate.GetValueOrDefault()).ToString("F0") : "--");
            WriteLiteral("\r\n\t\t    </span>\r\n\t    </div>\r\n\t    <div");
            WriteAttr("class",
                Part("", "summary-value", true),
                Part(" ", "team", true),
                Part(" ", "planned-vs-completed", true),
                Part(" ", "value", true),
                Part("", Math.Sign(team.PlannedVsCompleted.GetValueOrDefault())));
            WriteLiteral(">\r\n\t\t    <span class=\"val\">\r\n\t\t\t\t");
            Write(team.PrimaryWorkItemClosedEstimate.HasValue ? Math.Round(team.PlannedVsCompleted.GetValueOrDefault()).ToString("+#;-#;0") : "--");
            WriteLiteral("\r\n\t\t    </span>\r\n\t    </div>\r\n    </div>\r\n</div>\r\n");
        }

        private static AttributeValue Part(string prefix, object value, bool literal = false)
        {
            return new AttributeValue(new PositionTagged<string>(prefix, 0), new PositionTagged<object>(value, 0), literal);
        }

        private void WriteAttr(string name, params AttributeValue[] values)
        {
            WriteAttribute(name, new PositionTagged<string>(" " + name + "=\"", 0), new PositionTagged<string>("\"", 0), values);
        }
    }
}
#pragma warning restore 1591
