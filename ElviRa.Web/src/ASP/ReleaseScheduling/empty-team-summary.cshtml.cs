#pragma warning disable 1591

namespace ASP
{
	using System;
	using System.Web.Mvc.Html;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
	[System.Web.WebPages.PageVirtualPathAttribute("~/Views/ReleaseScheduling/empty-team-summary.cshtml")]
	public class _Views_ReleaseScheduling_empty_team_summary_cshtml : ElviRa.Web.Views.RazorViewPage<object>
	{
		public _Views_ReleaseScheduling_empty_team_summary_cshtml()
		{
		}
		public override void Execute()
		{

			
			var teamOid = (string)ViewData["teamOid"];
			var teamTitle = (string)ViewData["teamTitle"];
			var id = unique();
			

WriteLiteral("\r\n\r\n<div");

WriteLiteral(" class=\"team-box team-dropzone empty-team-summary\"");

WriteAttribute("_v1_asset", Tuple.Create(" _v1_asset=\"", 185), Tuple.Create("\"", 205)
			
			#line 7 "..\..\Views\ReleaseScheduling\empty-team-summary.cshtml"
, Tuple.Create(Tuple.Create("", 197), Tuple.Create<System.Object, System.Int32>(teamOid
			
			#line default
			#line hidden
, 197), false)
);

WriteLiteral(" _v1_type=\"Team\"");

WriteLiteral("\r\n\t dragsourceimgsrc=\"JALVERIA.Gadgets.GetDragIcon(drag.sourceelement)\"");

WriteLiteral("\r\n\t dragtarget=\"JALVERIA.Gadgets.Grid.DragTargetOn(this,drag,pagex,pagey,{Story:true" +
",Defect:true,TestSet:true,Epic:true})\"");

WriteLiteral("\r\n\t ondragdrop=\"V1Next.entryPoints.ReleaseScheduling.DragDropTeamAndScope(this" +
",drag)\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"team-box-team-name-container\"");

WriteLiteral(">\r\n\t\t<span");

WriteLiteral(" class=\"team-box-team-name asset-hover\"");

WriteLiteral(" data-hoverhref=\"");
			
			#line 10 "..\..\Views\ReleaseScheduling\empty-team-summary.cshtml"
Write(UrlResolver.HoverPath(teamOid));

			
			#line default
			#line hidden
WriteLiteral("\"");

WriteLiteral(">");
			
			#line 10 "..\..\Views\ReleaseScheduling\empty-team-summary.cshtml"
                                                                                       Write(teamTitle);

			
			#line default
			#line hidden
WriteLiteral("</span>\r\n\t</div>\r\n\t<div");

WriteLiteral(" class=\"team-box-team-summary-container\"");

WriteLiteral(">\r\n\t\t<span");

WriteAttribute("id", Tuple.Create(" id=\"", 717), Tuple.Create("\"", 730)
			
			#line 15 "..\..\Views\ReleaseScheduling\empty-team-summary.cshtml"
, Tuple.Create(Tuple.Create("", 722), Tuple.Create<System.Object, System.Int32>(id
			
			#line default
			#line hidden
, 722), false)
);

WriteLiteral(" class=\"icon-container\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t");

			
			#line 16 "..\..\Views\ReleaseScheduling\empty-team-summary.cshtml"
Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("alert", l("ReleaseScheduling'New Team Assignment"))));

			
			#line default
			#line hidden
WriteLiteral("\r\n\t\t</span>\r\n\t</div>\r\n</div>\r\n\r\n<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\t$(function () {\r\n\t\tV1Next.entryPoints.ReleaseScheduling.AttachToolti" +
"p(\"");
			
			#line 24 "..\..\Views\ReleaseScheduling\empty-team-summary.cshtml"
Write(id);

			
			#line default
			#line hidden
WriteLiteral("\", \"");
			
			#line 24 "..\..\Views\ReleaseScheduling\empty-team-summary.cshtml"
             Write(l("ReleaseScheduling'Tooltip'New Team Assignment"));

			
			#line default
			#line hidden
WriteLiteral("\");\r\n\t});\r\n</script>\r\n");

		}
	}
}
#pragma warning restore 1591
