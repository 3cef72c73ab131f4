/*
 * Renders the detail page for one regression suite from three ViewData entries: the suite itself,
 * a paged list of its regression tests and a paged list of its test sets. The markup has hidden
 * inputs carrying the suite and scope tokens and three collapsible title-detail sections, each
 * filled by a partial view. The inline script reads #suite-id back to reload the test list and the
 * test-set list through GET requests when a gadget refreshes, a test set is added or a test is
 * removed. The document-level handlers are guarded by the global flag
 * V1.RegressionSuiteLiveHandlersLoaded, so loading the page again into the same document does not
 * attach them twice.
 */
#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.Web.Mvc;
    using System.Web.Mvc.Html;
    using ElviRa.Web.Views;
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [global::System.Web.WebPages.PageVirtualPathAttribute("~/Views/RegressionSuite/show.cshtml")]
    public class _Views_RegressionSuite_show_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_RegressionSuite_show_cshtml()
        {
        }
        public override void Execute()
        {
WriteLiteral("\n");

    // A key holding another type throws InvalidCastException at these casts, and a missing key
    // ends in a NullReferenceException once suite, regtests or testsets is used below.
    var suite = (ElviRa.Web.Models.RegressionSuiteViewModel)ViewData["suite"];
    var regtests = (ElviRa.Retrieval.PagedResult<ElviRa.Web.Models.RegressionTest>)ViewData["regression_tests"];
    var testsets = (ElviRa.Retrieval.PagedResult<ElviRa.Web.Models.TestSet>)ViewData["testsets"];

WriteLiteral("\n\n\n<script");

WriteLiteral(" type=\"text/javascript\"");

// regression_tests_count parses the hidden #regression-tests-total input; if that input is absent
// or empty, parseInt gives NaN, so the later "> 0" test is false and the generate link's list
// stays hidden.
WriteLiteral(@">
	V1.Uses(""V1.Gadgets.Detail"")
	V1.Uses(""V1.Gadgets.FloatingGadget"")
	V1.Uses(""V1.Html.Event"")

	function regression_tests_count() {
		return parseInt($(""#regression-tests-total"").val());
	}

	function UpdateSelectedTestList(start) {
		var url = """);

// UpdateSelectedTestList sends no request when #suite-id is empty. Otherwise it replaces
// #selected-tests, copies the new count into the test section's counter and shows or hides the
// generate list. The Gadget/Refreshed subscription passes #regression-tests-start so the current
// page is kept.
Write(Url.Action("ListSelectedTestsForSuite", "RegressionSuite"));

WriteLiteral("\";\n\t\tvar suiteid = $(\"#suite-id\").val();\r\n\t\tif (suiteid) {\n\t\t\t$.get(url,\n\t\t\t\t" +
"{ id: suiteid, start: start },\n\t\t\t\tfunction (data) {\n\t\t\t\t\tvar html = data;" +
"\n\t\t\t\t\t$(\"#selected-tests\").html(html);\n\t\t\t\t\t$(\"#test-details .mvc-title" +
"bar .counter\").text(regression_tests_count());\n\t\t\t\t\t$(\"#generate-test-story\"" +
").closest(\"ul\").toggle(regression_tests_count() > 0);\n\t\t\t\t});\r\n\t\t}\n\t}\r\n" +
"\n\tV1.Topics.Subscribe(\'Gadget/Refreshed\', function () { UpdateSelectedTestList(" +
"$(\"#regression-tests-start\").val()); });\r\n\n\tfunction UpdateTestSets(start) {" +
"\n\t\tvar url = \"");

// Unlike the test list, UpdateTestSets has no empty-suite check and sends the token as "suiteid"
// rather than "id". It refreshes the counter from #testsets-total.
Write(Url.Action("TestSetsForSuite", "RegressionSuite"));

// In the popup, Save returns true only after a successful save, which lets the popup close; it
// also refreshes the outer gadget. Save and New always returns false to keep the popup open and
// fires TestSetAdded only on success, so UpdateTestSets(0) reloads the first page. Delete and
// remove-test use handlers delegated to document, which keep working after their markup is
// replaced. Delete clicks the plan's accordion header before removing the selected suite item.
WriteLiteral(@""";
		var suiteid = $(""#suite-id"").val();
		$.get(url,
			{ suiteid: suiteid, start: start },
			function(data) {
				var html = data;
				$(""#test-sets-list"").html(html);
				$(""#test-set-details .mvc-titlebar .counter"").text($(""#testsets-total"").val())
			});
	}

	$(function() {
		$("".mvc-titlebar .twisty"").click(function(e) {
			var twisty = $(this);
			twisty.toggleClass(""twisty-expanded"");

			var titledetail = twisty.closest("".title-detail-section"");
			titledetail.toggleClass(""expanded"");
			titledetail.find("".more-details"").toggleClass(""hidden"");
		});

		$(""#generate-test-story"").click(function(e) {
			var url = $(this).attr(""href"");

			e.preventDefault();
			e.stopPropagation();

			var config = {
				PopupTitle: ""Link'Generate TestSet"",
				Anchor: ""CenterScreen"",
				Links: [
					{
						Handler: function(innergadgetID, outergadgetID, parms, e) {
							if (V1.Gadgets.Detail._NewSmarterSave(innergadgetID, ""SaveTestSet"")) {
								V1.Gadgets.FloatingGadget.RefreshOuter(innergadgetID);
								$(window).trigger(""TestSetAdded"");
								return true;
							}
							return false;
						},
						Title: ""Link'Save"",
						ClassName: ""confirm-btn""
					},
					{
						Handler: function(innergadgetID, outergadgetID, parms, e) {
							if (V1.Gadgets.Detail.FloatingGadgetSave(innergadgetID, outergadgetID, parms, e, ""SaveTestSet"")) {
								$(window).trigger(""TestSetAdded"");
							}
							return false;
						},
						Title: ""Link'Save and New"",
						KeyCode: KeyCode.Enter,
						ClassName: ""confirm-btn""
					},
					{
						Handler: function() { return true; },
						Title: ""Link'Cancel"",
						KeyCode: KeyCode.Escape,
						ClassName: ""cancel-btn""
					}
				],
				Size: 600
			};

			V1.Gadgets.FloatingGadget.ShowFloatingGadget(e.pageX, e.pageY, $(this).get(0), url, config);
		})

		if (!V1.RegressionSuiteLiveHandlersLoaded) {
			$(window).bind(""TestSetAdded"",
				function() {
					UpdateTestSets(0);
				});

			$(document).on('click', ""#delete-button"",
				function(e) {
					var url = $(this).attr(""href"");
					$.ajax({
						type: ""POST"",
						url: url,
						success: function(response) {
							var s = $("".suite-item.selected"");
							s.closest("".plan-item"").find("".ui-accordion-header a"").click();
							s.remove();
						}
					});
					e.preventDefault();
				});

			$(document).on('click', "".remove-test a"",
				function(e) {
					var url = $(this).attr(""href"");
					var removed_row = $($(this).parents('tr')[0]);

					$.ajax({
						type: ""POST"",
						url: url,
						data: { suiteid: $(""#suite-id"").val() },
						dataType: ""html"",
						success: function(response) {							
							UpdateSelectedTestList($(""#regression-tests-start"").val());
						}
					});
					e.preventDefault();
				})
		}

		if (regression_tests_count() == 0)
			$(""#generate-test-story"").closest(""ul"").hide();
		
		V1.RegressionSuiteLiveHandlersLoaded = true;
	});

</script>

<link");

WriteLiteral(" rel=\"stylesheet\"");

WriteLiteral(" type=\"text/css\"");

// The stylesheet link's href is whatever style("jquery.tagbox.css") returns.
WriteAttribute("href", Tuple.Create(" href=\"", 4175), Tuple.Create("\"", 4209)
            , Tuple.Create(Tuple.Create("", 4182), Tuple.Create<System.Object, System.Int32>(style("jquery.tagbox.css"), 4182), false)
);

WriteLiteral(">\n\n<input");

WriteLiteral(" type=\"hidden\"");

WriteLiteral(" id=\"suite-id\"");

WriteLiteral(" name=\"suite-id\"");

// Html.Raw writes the token without HTML encoding; the script reads this input for every list
// reload and every test removal.
WriteAttribute("value", Tuple.Create(" value=\"", 4263), Tuple.Create("\"", 4296)
            , Tuple.Create(Tuple.Create("", 4271), Tuple.Create<System.Object, System.Int32>(Html.Raw(suite.OidToken), 4271), false)
);

WriteLiteral(">\n<input");

WriteLiteral(" type=\"hidden\"");

WriteLiteral(" id=\"scope-id\"");

WriteLiteral(" name=\"scope-id\"");

// The script does not read this scope token.
WriteAttribute("value", Tuple.Create(" value=\"", 4349), Tuple.Create("\"", 4391)
            , Tuple.Create(Tuple.Create("", 4357), Tuple.Create<System.Object, System.Int32>(Html.Raw(suite.PlanScopeOidToken), 4357), false)
);

WriteLiteral(">\n\n\t<div");

WriteLiteral(" id=\"suite-info\"");

WriteLiteral(" class=\"title-detail-section\"");

WriteLiteral(">\n");

WriteLiteral("\t\t");

// The suitedetails partial gets the whole ViewData, not just the suite.
Write(Html.Partial("suitedetails", ViewData));

WriteLiteral("\n\t</div>\n\t<div");

WriteLiteral(" id=\"test-details\"");

WriteLiteral(" class=\"sub-section title-detail-section\"");

WriteLiteral(">\n\t\t\n");

    // The title block's span must keep class "counter", because the script overwrites it after
    // each reload of the test list.
    using (Html.Delayed("title"))
    {

WriteLiteral("<span");

WriteLiteral(" class=\"counter\"");

WriteLiteral(">");

Write(regtests.Total);

WriteLiteral("</span>\n");

Write(l("Plural'RegressionTest"));

WriteLiteral(" <span>");

Write(l("RegressionTests'SelectedPostscript"));

WriteLiteral("</span>\n");

    }

WriteLiteral("\n");

    using (Html.Delayed("links"))
    {
        // The button for choosing from available tests appears only for a suite that is not
        // deleted. Its href carries the "assigntestsmodal:" prefix ahead of the gadget path.
        if (!suite.IsDeleted)
        {

WriteLiteral("<ul>\n");

WriteLiteral("\t\t\t\t\t");

Write(Html.Partial("_linkbutton", new ViewDataDictionary{
        { "text", "Button'RegressionSuite'ShowAvailableTests"},
        { "href" , "assigntestsmodal:" + UrlResolver.GadgetPath(new {gadget = "Widgets/Popups/RegressionTestList/Gadget", id = suite.OidToken}) },
        { "anchorcss", "create-btn asset-action" }
    }));

WriteLiteral("\n\t\t\t\t</ul>\n");

        }
    }

WriteLiteral("\n");

WriteLiteral("\t\t");

// The twisty handler in the script toggles the "more-details" div that follows from "hidden", so
// every section starts collapsed.
Write(Html.Partial("_titlebar", new ViewDataDictionary{
        { "icon_src", "RegressionTest"},
        { "size" , 2},
        { "twisty", true}
    }));

WriteLiteral("\n\t\t<div");

WriteLiteral(" class=\"more-details hidden\"");

WriteLiteral(">\n\t\t\t<div");

WriteLiteral(" id=\"selected-tests\"");

WriteLiteral(">\n");

WriteLiteral("\t\t\t\t");

Write(Html.Partial("selectedtests", ViewData));

WriteLiteral("\n\t\t\t</div>\n\t\t</div>\n\t</div>\n\t<div");

WriteLiteral(" id=\"test-set-details\"");

WriteLiteral(" class=\"sub-section title-detail-section\"");

WriteLiteral(">\n\t\t\n");

    using (Html.Delayed("title"))
    {

WriteLiteral("<span");

WriteLiteral(" class=\"counter\"");

WriteLiteral(">");

// This server-side total stays until UpdateTestSets replaces it with the value of #testsets-total.
Write(testsets.Total);

WriteLiteral("</span>\n");

Write(l("Plural'TestSet"));

WriteLiteral(" <span>");

Write(l("TestSets'TitlePostscript"));

WriteLiteral("</span>\n");

    }

WriteLiteral("\n");

    using (Html.Delayed("links"))
    {
        // The id "generate-test-story" ties this link to the popup click handler and to the code
        // that hides its list when the suite has zero tests.
        if (suite.AssetIsEditable)
        {

WriteLiteral("<ul>\n");

WriteLiteral("\t\t\t\t\t");

Write(Html.Partial("_linkbutton", new ViewDataDictionary{
        { "id", "generate-test-story"},
        { "text", "Link'Generate'TestSet" },
        { "anchorcss", "confirm-btn" },
        { "href", UrlResolver.GadgetPath(new { gadget = "Gadgets/AddNewAsset/DropDown/Controls/AddTestSet", id = suite.OidToken }) }
    }));

WriteLiteral("\n\t\t\t\t</ul>\n");

        }
    }

WriteLiteral("\n");

WriteLiteral("\t\t");

Write(Html.Partial("_titlebar", new ViewDataDictionary{
        { "icon_src", "RegressionTestSet"},
        { "size" , 2},
        { "twisty", true}
    }));

WriteLiteral("\n\t\t<div");

WriteLiteral(" class=\"more-details hidden\"");

WriteLiteral(">\n\t\t\t<div");

WriteLiteral(" id=\"test-sets-list\"");

WriteLiteral(">\n");

WriteLiteral("\t\t\t\t");

// The testsets partial also receives the whole ViewData; its output is replaced whenever
// UpdateTestSets runs.
Write(Html.Partial("testsets", ViewData));

WriteLiteral("\n\t\t\t</div>\n\t\t</div>\n\t</div>\n\t<p");

WriteLiteral(" class=\"clear-right\"");

WriteLiteral("></p>\n");

        }
    }
}
#pragma warning restore 1591
