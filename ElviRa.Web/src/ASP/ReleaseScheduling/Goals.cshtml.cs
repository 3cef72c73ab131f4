#pragma warning disable 1591

namespace ASP
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
	[System.Web.WebPages.PageVirtualPathAttribute("~/Views/ReleaseScheduling/Goals.cshtml")]
	public class _Views_ReleaseScheduling_Goals_cshtml : ElviRa.Web.Views.RazorViewPage<object>
	{
		public _Views_ReleaseScheduling_Goals_cshtml()
		{
		}
		public override void Execute()
		{

			
			var gridPath = (string)ViewData["GoalsGridPath"];
			

WriteLiteral("\r\n\r\n");

			
			#line 5 "..\..\Views\ReleaseScheduling\Goals.cshtml"
Write(RenderGadgetByProfilePath(gridPath));

			
			#line default
			#line hidden
WriteLiteral("\r\n\r\n");

WriteLiteral("\r\n");

WriteLiteral("\r\n");

WriteLiteral("\r\n\r\n");

			
			#line 11 "..\..\Views\ReleaseScheduling\Goals.cshtml"
Write(RenderScriptSite());

			
			#line default
			#line hidden

		}
	}
}
#pragma warning restore 1591
