namespace ASP {
    using System.Web.Mvc;
    using System.Web.Mvc.Html;
    using RazorGenerator.Mvc;


    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/RegressionSuite/_relationlinks.cshtml")]
    public class _Views_RegressionSuite__relationlinks_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {
        public _Views_RegressionSuite__relationlinks_cshtml() {
        }
        public override void Execute() {
var viewmodel = (ElviRa.Web.Models.Details.RegressionSuiteRelationsViewModel) ViewData["relations"];

WriteLiteral("\r\n\r\n\r\n<ul>\r\n");

WriteLiteral("\t");

Write(Html.Partial("_relationLink", new ViewDataDictionary{
		{"viewmodel", viewmodel.RegressionTests}
	}));

WriteLiteral("\r\n");

WriteLiteral("\t");

Write(Html.Partial("_relationLink", new ViewDataDictionary {
		{"viewmodel", viewmodel.TestSets}
	}));

WriteLiteral("\r\n");

WriteLiteral("\t");

Write(Html.Partial("_relationLink", new ViewDataDictionary {
		{"viewmodel", viewmodel.Links}
	}));

WriteLiteral("\r\n");

WriteLiteral("\t");

Write(Html.Partial("_relationLink", new ViewDataDictionary {
		{"viewmodel", viewmodel.Attachments}
	}));

WriteLiteral("\r\n</ul>\r\n\r\n");
        }
    }
}
