/*
 * Renders the tab strip for an item summary from the TabBarViewModel and SummaryViewModel passed
 * in ViewData. Execute first writes an outer div carrying a unique id and a data-href built from
 * the summary's OidToken. Inside it comes a list holding the ordinary tabs, then the single link
 * tab when there is exactly one, then the visualization tabs, in that order. When there are
 * several link tabs, they go instead into a dropdown written after the strip. Each tab's Selected
 * flag picks the selected class and, for link and visualization tabs, the data-selected value. A
 * closing script call is registered with the same id as the outer div.
 */
#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.Linq;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;

    
    #line 5 "..\..\Views\Shared\_tabbar.cshtml"
    using ElviRa.Web.Models;
    
    #line default
    #line hidden
    
    #line 6 "..\..\Views\Shared\_tabbar.cshtml"
    using ElviRa.Web.Models.Details;
    
    #line default
    #line hidden
    
    /// <summary>
    /// The virtual path attribute ties this class to ~/Views/Shared/_tabbar.cshtml, the path under
    /// which the page is looked up, so it has to match the view's location.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [global::System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_tabbar.cshtml")]
    public class _Views_Shared__tabbar_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Shared__tabbar_cshtml()
        {
        }
        /// <summary>
        /// Execute writes the markup strictly top to bottom, so the order of statements here is the
        /// order of elements in the output; moving a block reorders or unbalances the HTML.
        /// </summary>
        public override void Execute()
        {
            WriteLiteral("\r\n");

            
            #line 3 "..\..\Views\Shared\_tabbar.cshtml"
  
    // All three ViewData entries are cast directly; a missing "bar" or "summary" makes the later
    // member access throw, while "quickaction" is not read in this page.
    var bar = (TabBarViewModel)ViewData["bar"];
    var quickTab  = (QuickAction)ViewData["quickaction"];
    // summary is used only for its OidToken in data-href, so a null summary fails there, after
    // only the opening of the outer div has been written.
    var summary = (SummaryViewModel) ViewData["summary"];
    // The generated id ties this markup to the script registered at the end, which finds the tab
    // bar by it.
    var uniqueId = unique();

#line default
#line hidden

            WriteLiteral("\r\n\r\n<div");

            WriteAttribute("id", Tuple.Create(" id=\"", 231), Tuple.Create("\"", 247)
            
            #line 11 "..\..\Views\Shared\_tabbar.cshtml"
            , Tuple.Create(Tuple.Create("", 236), Tuple.Create<System.Object, System.Int32>(uniqueId, 236), false));

            #line default
            #line hidden

            WriteLiteral(" class=\"tabbar\"");

            // The Url.Action result goes through Write, so characters such as & in the route URL
            // are HTML-encoded inside the attribute.
            WriteLiteral(" data-href=\"");

            
            #line 11 "..\..\Views\Shared\_tabbar.cshtml"
                                                          // The data-href lets the client reload the tabs for
                                                          // this item from the SummaryTabs action.
                                                          Write(Url.Action("SummaryTabs", new { id = (string) summary.OidToken }));

#line default
#line hidden

            WriteLiteral("\"");

            WriteLiteral(">\r\n\t<div");

            WriteLiteral(" class=\"tabstrip\"");

            WriteLiteral(">\r\n\t\t<ul");

            WriteLiteral(" class=\"tabs\"");

            WriteLiteral(">\r\n");

            
            #line 14 "..\..\Views\Shared\_tabbar.cshtml"
			  // Every entry of bar.Tabs becomes an li whose class is tab plus selected when
			  // tab.Selected is set. For example, Selected true gives class="tab selected", while
			  // false gives class="tab" because the null part is dropped; a null Tabs throws here.
			  foreach (var tab in bar.Tabs) { 

#line default
#line hidden

            WriteLiteral("\t\t\t\t<li");

            WriteAttribute("class", Tuple.Create(" class=\"", 438), Tuple.Create("\"", 485)
            , Tuple.Create(Tuple.Create("", 446), Tuple.Create("tab", 446), true)
            
            #line 15 "..\..\Views\Shared\_tabbar.cshtml"
            , Tuple.Create(Tuple.Create(" ", 449), Tuple.Create<System.Object, System.Int32>((tab.Selected ? "selected" : null), 450), false));

            #line default
            #line hidden

            WriteLiteral(">\r\n\t\t\t\t\t<a");

            // Ordinary tabs link straight to tab.Url, whereas the link and visualization tabs
            // below put SummaryUrl in href and keep Url only in data-url.
            WriteAttribute("href", Tuple.Create(" href=\"", 496), Tuple.Create("\"", 513)
            
            #line 16 "..\..\Views\Shared\_tabbar.cshtml"
            , Tuple.Create(Tuple.Create("", 503), Tuple.Create<System.Object, System.Int32>(tab.Url, 503), false));

            #line default
            #line hidden

            WriteLiteral(" data-summaryhref=\"");

            
            #line 16 "..\..\Views\Shared\_tabbar.cshtml"
                                                      Write(tab.SummaryUrl);

#line default
#line hidden

            WriteLiteral("\"");

            // When tab.Target is null the whole target attribute is left out, so the link opens in
            // the same browsing context.
            WriteAttribute("target", Tuple.Create(" target=\"", 551), Tuple.Create("\"", 573)
            
            #line 16 "..\..\Views\Shared\_tabbar.cshtml"
            , Tuple.Create(Tuple.Create("", 560), Tuple.Create<System.Object, System.Int32>(tab.Target, 560), false));

            #line default
            #line hidden

            WriteLiteral(">");

            
            #line 16 "..\..\Views\Shared\_tabbar.cshtml"
                                                                                                 Write(l(tab.Name));

#line default
#line hidden

            WriteLiteral("</a>\r\n\t\t\t\t</li>\r\n");

            
            #line 18 "..\..\Views\Shared\_tabbar.cshtml"
			} 

#line default
#line hidden

            WriteLiteral("\t\t\t");


            
            #line 19 "..\..\Views\Shared\_tabbar.cshtml"
              // Exactly one link tab is shown inline as a tab; two or more go into the dropdown
              // menu further down, and none shows nothing.
              if (bar.LinkTabs.Count == 1)
			{
				// With Count equal to 1, First() returns that one link tab; it is written as an li
				// like the ordinary tabs, but with link classes and its URLs in data- attributes.
				var linkTab = bar.LinkTabs.First();

#line default
#line hidden

            WriteLiteral("\t\t\t\t<li");

            WriteAttribute("class", Tuple.Create(" class=\"", 659), Tuple.Create("\"", 723)
            , Tuple.Create(Tuple.Create("", 667), Tuple.Create("tab", 667), true)
            
            #line 22 "..\..\Views\Shared\_tabbar.cshtml"
            , Tuple.Create(Tuple.Create(" ", 670), Tuple.Create<System.Object, System.Int32>((linkTab.Selected ? "selected" : null), 671), false));

            #line default
            #line hidden

            WriteLiteral(">\r\n\t\t\t\t\t<a\r\n\t\t\t\t\t\tclass=\"custom-links-tab named-link custom-link\"\r\n\t\t\t\t\t\thref=\"");

            
            #line 24 "..\..\Views\Shared\_tabbar.cshtml"
							 // The same SummaryUrl is written both as href here and as
							 // data-summaryhref below.
							 Write(linkTab.SummaryUrl);

#line default
#line hidden

            WriteLiteral("\"\r\n\t\t\t\t\t\ttitle=\"");

            
            #line 25 "..\..\Views\Shared\_tabbar.cshtml"
						 // The title repeats the link text, encoded by Write just like the anchor
						 // body.
						 Write(l(linkTab.Name));

#line default
#line hidden

            WriteLiteral("\"\r\n\t\t\t\t\t\tdata-url=\"");

            
            #line 26 "..\..\Views\Shared\_tabbar.cshtml"
						 Write(linkTab.Url);

#line default
#line hidden

            WriteLiteral("\"\r\n\t\t\t\t\t\tdata-summaryhref=\"");

            
            #line 27 "..\..\Views\Shared\_tabbar.cshtml"
								 Write(linkTab.SummaryUrl);

#line default
#line hidden

            WriteLiteral("\"\r\n\t\t\t\t\t>\r\n");

            WriteLiteral("\t\t\t\t\t\t");

            
            #line 29 "..\..\Views\Shared\_tabbar.cshtml"
					   Write(l(linkTab.Name));

#line default
#line hidden

            WriteLiteral("\r\n\t\t\t\t\t</a>\r\n\t\t\t\t</li>\r\n");

            
            #line 31 "..\..\Views\Shared\_tabbar.cshtml"
			} 

#line default
#line hidden

            WriteLiteral("\t\t\t");

            
            #line 32 "..\..\Views\Shared\_tabbar.cshtml"
			  // Visualization tabs always come after the ordinary tabs and the inline link tab, so
			  // they stay at the end of the strip.
			  foreach (var tab in bar.VisualizationTabs) { 

#line default
#line hidden

            WriteLiteral("\t\t\t\t<li");

            WriteAttribute("class", Tuple.Create(" class=\"", 1130), Tuple.Create("\"", 1177)
            , Tuple.Create(Tuple.Create("", 1138), Tuple.Create("tab", 1138), true)
            
            #line 33 "..\..\Views\Shared\_tabbar.cshtml"
            , Tuple.Create(Tuple.Create(" ", 1141), Tuple.Create<System.Object, System.Int32>((tab.Selected ? "selected" : null), 1142), false));

            #line default
            #line hidden

            WriteLiteral(">\r\n\t\t\t\t\t<a\r\n\t\t\t\t\t\tclass=\"visualization-link ");

            
            #line 35 "..\..\Views\Shared\_tabbar.cshtml"
							 // The "selected" class goes on both the li and the anchor for
							 // visualization tabs; with null the class attribute just ends in a
							 // trailing space.
							 Write(tab.Selected ? "selected" : null);

#line default
#line hidden

            WriteLiteral("\"\r\n\t\t\t\t\t\thref=\"");

            
            #line 36 "..\..\Views\Shared\_tabbar.cshtml"
						 Write(tab.SummaryUrl);

#line default
#line hidden

            WriteLiteral("\"\r\n\t\t\t\t\t\tdata-url=\"");

            
            #line 37 "..\..\Views\Shared\_tabbar.cshtml"
						 Write(tab.Url);

#line default
#line hidden

            WriteLiteral("\"\r\n\t\t\t\t\t\tdata-summaryhref=\"");

            
            #line 38 "..\..\Views\Shared\_tabbar.cshtml"
								 Write(tab.SummaryUrl);

#line default
#line hidden

            WriteLiteral("\"\r\n\t\t\t\t\t\tdata-selected=\"");

            
            #line 39 "..\..\Views\Shared\_tabbar.cshtml"
								 // data-selected is "true" when selected and an empty attribute
								 // otherwise, so client code must test for "true", not presence.
								 Write(tab.Selected ? "true" : null);

#line default
#line hidden

            WriteLiteral("\"\r\n\t\t\t\t\t>\r\n");

            WriteLiteral("\t\t\t\t\t\t");

            
            #line 41 "..\..\Views\Shared\_tabbar.cshtml"
					   Write(l(tab.Name));

#line default
#line hidden

            WriteLiteral("\r\n\t\t\t\t\t</a>\r\n\t\t\t\t</li>\r\n");

            
            #line 43 "..\..\Views\Shared\_tabbar.cshtml"
			} 

#line default
#line hidden

            WriteLiteral("\t\t</ul>\r\n\t</div>\r\n\r\n");

            
            #line 46 "..\..\Views\Shared\_tabbar.cshtml"
	  // This menu is the counterpart of the single-link case above; both test LinkTabs.Count, so
	  // changing one threshold without the other can show links twice or not at all.
	  if (bar.LinkTabs.Count > 1) { 

#line default
#line hidden

            // The toggle div and the menu div are siblings inside the outer tabbar div, placed
            // after the tab strip rather than inside the ul.
            WriteLiteral("\t\t<div");

            WriteLiteral(" class=\"custom-links-tab alt-btn\"");

            WriteLiteral(">\r\n\t\t\t<span");

            WriteLiteral(" class=\"link-title\"");

            WriteLiteral(">");

            
            #line 48 "..\..\Views\Shared\_tabbar.cshtml"
									 Write(l("Plural'Link"));

#line default
#line hidden

            WriteLiteral("</span>\r\n\t\t\t<span");

            WriteLiteral(" class=\"down-chevron\"");

            WriteLiteral(">\r\n");

            WriteLiteral("\t\t\t\t");

            
            #line 50 "..\..\Views\Shared\_tabbar.cshtml"
		   Write(Html.Partial("_icon", new IconModel("chevron", "More Links")));

#line default
#line hidden

            WriteLiteral("\r\n\t\t\t</span>\r\n\t\t</div>\r\n");

            WriteLiteral("\t\t<div");

            // The markup itself puts custom-links-menu-open on the menu; nothing in this page adds
            // or removes that class.
            WriteLiteral(" class=\"custom-links-menu custom-links-menu-open action-menu\"");

            WriteLiteral(">\r\n");

            
            #line 54 "..\..\Views\Shared\_tabbar.cshtml"
			  // In the menu each link tab is a bare anchor rather than an li. It carries the same
			  // SummaryUrl href, data-url, data-summaryhref and data-selected values as the single
			  // inline link.
			  foreach (var tab in bar.LinkTabs) { 

#line default
#line hidden

            WriteLiteral("\t\t\t\t<a");

            // Menu anchors take custom-link plus selected, so the selected link tab is marked
            // inside the dropdown just as tabs are in the strip.
            WriteAttribute("class", Tuple.Create(" class=\"", 1893), Tuple.Create("\"", 1948)
            , Tuple.Create(Tuple.Create("", 1901), Tuple.Create("custom-link", 1901), true)
            
            #line 55 "..\..\Views\Shared\_tabbar.cshtml"
            , Tuple.Create(Tuple.Create(" ", 1912), Tuple.Create<System.Object, System.Int32>((tab.Selected ? "selected" : null), 1913), false));

            #line default
            #line hidden

            WriteAttribute("href", Tuple.Create(" href=\"", 1949), Tuple.Create("\"", 1973)
            
            #line 55 "..\..\Views\Shared\_tabbar.cshtml"
            , Tuple.Create(Tuple.Create("", 1956), Tuple.Create<System.Object, System.Int32>(tab.SummaryUrl, 1956), false));

            #line default
            #line hidden

            WriteLiteral(" data-url=\"");

            
            #line 55 "..\..\Views\Shared\_tabbar.cshtml"
                                                                                    Write(tab.Url);

#line default
#line hidden

            WriteLiteral("\"");

            WriteLiteral(" data-summaryhref=\"");

            
            #line 55 "..\..\Views\Shared\_tabbar.cshtml"
                                                                                                           Write(tab.SummaryUrl);

#line default
#line hidden

            WriteLiteral("\"");

            WriteLiteral(" data-selected=\"");

            
            #line 55 "..\..\Views\Shared\_tabbar.cshtml"
                                                                                                                                       Write(tab.Selected ? "true" : null);

#line default
#line hidden

            WriteLiteral("\"");

            WriteLiteral(">");

            
            #line 55 "..\..\Views\Shared\_tabbar.cshtml"
                                                                                                                                                             Write(l(tab.Name));

#line default
#line hidden

            WriteLiteral("</a>\r\n");

            
            #line 56 "..\..\Views\Shared\_tabbar.cshtml"
			  } 

#line default
#line hidden

            WriteLiteral("\t\t</div>\r\n");

            
            #line 58 "..\..\Views\Shared\_tabbar.cshtml"
	  } 

#line default
#line hidden

            // This closes the outer div opened with uniqueId, and the script is registered only
            // after the whole bar has been written.
            WriteLiteral("</div>\r\n\r\n");

            
            #line 61 "..\..\Views\Shared\_tabbar.cshtml"
         
	// The script is registered with the same id written on the outer div; the # in the template is
	// filled with uniqueId, so the two must stay in step.
	ScriptSite.RegisterScript("V1Next.entryPoints.AssetSummary.TabBar($id(#));", uniqueId);

#line default
#line hidden

            WriteLiteral("\r\n");

        }
    }
}
#pragma warning restore 1591
