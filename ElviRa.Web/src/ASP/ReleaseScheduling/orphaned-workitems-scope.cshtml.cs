#pragma warning disable 1591

namespace ASP
{
	using System;
	using System.Web.Mvc;
	using System.Web.Mvc.Html;
	using ElviRa.Web.Models.ReleasePlanning;
    
	[System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
	[System.Web.WebPages.PageVirtualPathAttribute("~/Views/ReleaseScheduling/orphaned-workitems-scope.cshtml")]
	public class _Views_ReleaseScheduling_orphaned_workitems_scope_cshtml : ElviRa.Web.Views.RazorViewPage<object>
	{
		public _Views_ReleaseScheduling_orphaned_workitems_scope_cshtml()
		{
		}
		public override void Execute()
		{

			
			var epic = (ReleaseSchedulingMovingWorkitems)ViewData["epic"];
			var scope = (ReleaseSchedulingScope)ViewData["scope"];
			var wereItemsTransferred = (bool)ViewData["wereItemsTransferred"];
			var uniteWorkitemsLink = (string)ViewData["uniteWorkitemsLink"];
			var formattedEpicLink = AssetLink(epic.OidToken, epic.Name, null, epic.IsClosed, epic.IsDeleted);
			var formattedScopeLink = AssetLink(scope.OidToken, scope.Name, null, scope.IsClosed, scope.IsDeleted);
			var headerMessageFormat = l("ReleaseScheduling'Orphan'Header'Scope'Message");
			var formattedHeaderMessage = string.Format(headerMessageFormat, formattedEpicLink, formattedScopeLink);
			var orphanTagLine = l("ReleaseScheduling'OrphanHeader'TagLine");
			

WriteLiteral("\r\n\r\n<div>\r\n\t<form");

WriteLiteral(" action=\"\"");

WriteLiteral(" method=\"post\"");

WriteLiteral(" class=\"orphaned-workitems\"");

WriteLiteral(">\r\n\t\t<input");

WriteLiteral(" type=\"hidden\"");

WriteAttribute("value", Tuple.Create(" value=\"", 1026), Tuple.Create("\"", 1050)
			
			#line 18 "..\..\Views\ReleaseScheduling\orphaned-workitems-scope.cshtml"
, Tuple.Create(Tuple.Create("", 1034), Tuple.Create<System.Object, System.Int32>(epic.OidToken
			
			#line default
			#line hidden
, 1034), false)
);

WriteLiteral(" name=\"epic\"");

WriteLiteral(">\r\n\t\t<input");

WriteLiteral(" type=\"hidden\"");

WriteAttribute("value", Tuple.Create(" value=\"", 1088), Tuple.Create("\"", 1134)
			
			#line 19 "..\..\Views\ReleaseScheduling\orphaned-workitems-scope.cshtml"
, Tuple.Create(Tuple.Create("", 1096), Tuple.Create<System.Object, System.Int32>(scope != null ? scope.OidToken : ""
			
			#line default
			#line hidden
, 1096), false)
);

WriteLiteral(" name=\"scope\"");

WriteLiteral(">\r\n\r\n");

WriteLiteral("\t\t");

			
			#line 22 "..\..\Views\ReleaseScheduling\orphaned-workitems-scope.cshtml"
Write(Html.Partial("_orphaned-workitems-shared-content", new ViewDataDictionary
				{
					{"formattedHeaderMessage", formattedHeaderMessage},
					{"orphanTagLine", orphanTagLine},
					{"orphansProfilePath", "//Gadgets/ReleasePlanning/ReleaseScheduling/OrphanedWorkitemsByScope/Orphans"},
					{ "transferredProfilePath", "//Gadgets/ReleasePlanning/ReleaseScheduling/OrphanedWorkitemsByScope/Transferred" },
					{"scopeName", scope.Name},
					{"itemsTransferred", wereItemsTransferred},
					{ "showCheckBoxes", false}
				})
			);

			
			#line default
			#line hidden
WriteLiteral("\r\n\r\n\t</form>\r\n</div>\r\n\r\n<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\r\n\t$(function () {\r\n\t\tV1.Uses(\'JALVERIA.Topics\');\r\n\r\n\t\tfunction uniteHandle" +
"r(e) {\r\n\t\t\tvar form = $(e.target).closest(\'form\');\r\n\t\t\tvar uniteLink = \"");
			
			#line 37 "..\..\Views\ReleaseScheduling\orphaned-workitems-scope.cshtml"
Write(uniteWorkitemsLink);

			
			#line default
			#line hidden
WriteLiteral("\";\r\n\t\t\tvar epic = \"");
			
			#line 38 "..\..\Views\ReleaseScheduling\orphaned-workitems-scope.cshtml"
Write(epic.OidToken);

			
			#line default
			#line hidden
WriteLiteral("\";\r\n\t\t\tvar destinationScope = \'");
			
			#line 39 "..\..\Views\ReleaseScheduling\orphaned-workitems-scope.cshtml"
Write(scope != null ? scope.OidToken : "");

			
			#line default
			#line hidden
WriteLiteral("\';\r\n\r\n\t\t\t$.post(uniteLink, form.serialize(), function (success) {\r\n\t\t\t\tf" +
"orm.closest(\'.ui-dialog-content\').dialog(\'close\');\r\n\t\t\t\tV1.Topics.Publish(\'Orp" +
"hanedWorkitems/United\', { epic: epic, scope: destinationScope });\r\n\t\t\t});\r\n\t\t}\r\n" +
"\r\n\t\tV1Next.entryPoints.ReleaseScheduling.WireUniteClickEvents(uniteHandler);\r\n\r" +
"\n\t});\r\n\r\n</script>\r\n\r\n");

			
			#line 57 "..\..\Views\ReleaseScheduling\orphaned-workitems-scope.cshtml"
Write(RenderScriptSite());

			
			#line default
			#line hidden
WriteLiteral("\r\n");

		}
	}
}
#pragma warning restore 1591
