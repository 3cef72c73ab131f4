#pragma warning disable 1591

namespace ASP
{
    #line hidden
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    using Microsoft.CSharp.RuntimeBinder;
    
    #line 1 "..\..\Views\Shared\story-board-column-by.cshtml"
    
    #line default
    #line hidden
    using ElviRa.Utility;
    using ElviRa.Utility.Extensions;
    using ElviRa.Web;
    using ElviRa.Web.Gadgets.StoryBoard;
    
    #line 2 "..\..\Views\Shared\story-board-column-by.cshtml"
    
    #line default
    #line hidden
    
    #line 3 "..\..\Views\Shared\story-board-column-by.cshtml"
    using ElviRa.Web.Gadgets;
    
    #line default
    #line hidden
    using ElviRa.Web.Gadgets.StoryBoard;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/story-board-column-by.cshtml")]
    public class _Views_Shared_story_board_column_by_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic>
    {
        public _Views_Shared_story_board_column_by_cshtml()
        {
        }
        public override void Execute()
        {
WriteLiteral("\r\n");

            
            #line 5 "..\..\Views\Shared\story-board-column-by.cshtml"
  
	var Model = ViewData["columnLists"] as IList<StoryBoardPivotList>;
	var Groups = (WipLimitGroupingList)ViewData["wipLimitGroups"];
	var CycleRanges = (IDictionary<string, ElviRa.Web.Gadgets.StoryBoard.CycleRange>)ViewData["cycleRanges"];
	var isRollupState = (bool) ViewData["isRollupState"];
	var teamHasProcess = (bool) ViewData["teamHasProcess"];
	var team = ViewData["team"];
	var isCardCountEnabled = (bool) ViewData["isCardCountEnabled"];

            
            #line default
            #line hidden
WriteLiteral("\r\n\r\n<div");

WriteLiteral(" class=\"storyboard-customize-panel column-by-graphic\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"storyboard-customize-header\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t");

            
            #line 13 "..\..\Views\Shared\story-board-column-by.cshtml"
   Write(l("Storyboard'Customize'ColumnBy"));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t<span");

WriteLiteral(" id=\"column-by-list-type-error\"");

WriteLiteral(" class=\"error\"");

WriteLiteral(" validatortype=\"Custom\"");

WriteLiteral(" controltovalidate=\"column-by-list-type\"");

WriteLiteral(" clientvalidationfunction=\"V1Next.Gadgets.StoryboardCustomizer.ColumnByListTypeVal" +
"idator\"");

WriteLiteral(" style=\"display: none\"");

WriteLiteral(">");

            
            #line 14 "..\..\Views\Shared\story-board-column-by.cshtml"
                                                                                                                                                                                                                             Write(l("Storyboard'Customize'ColumnByListType'Error"));

            
            #line default
            #line hidden
WriteLiteral("</span>\r\n\t</div>\r\n\r\n\t<select");

WriteLiteral(" name=\"list\"");

WriteLiteral(" id=\"column-by-list-type\"");

WriteLiteral(">\r\n");

            
            #line 17 "..\..\Views\Shared\story-board-column-by.cshtml"
    		foreach (var option in Model) { 
    			if (!option.Items.IsEmpty()) { 

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t<optgroup");

WriteAttribute("label", Tuple.Create(" label=\"", 1071), Tuple.Create("\"", 1102)
            
            #line 19 "..\..\Views\Shared\story-board-column-by.cshtml"
, Tuple.Create(Tuple.Create("", 1079), Tuple.Create<System.Object, System.Int32>(l(option.Heading)
            
            #line default
            #line hidden
, 1079), false)
);

WriteLiteral(">\r\n");

            
            #line 20 "..\..\Views\Shared\story-board-column-by.cshtml"
					foreach (var item in option.Items) { 

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t<option");

WriteAttribute("value", Tuple.Create(" value=\"", 1172), Tuple.Create("\"", 1196)
            
            #line 21 "..\..\Views\Shared\story-board-column-by.cshtml"
, Tuple.Create(Tuple.Create("", 1180), Tuple.Create<System.Object, System.Int32>(item.Relation
            
            #line default
            #line hidden
, 1180), false)
);

WriteAttribute("selected", Tuple.Create(" selected=\"", 1197), Tuple.Create("\"", 1244)
            
            #line 21 "..\..\Views\Shared\story-board-column-by.cshtml"
, Tuple.Create(Tuple.Create("", 1208), Tuple.Create<System.Object, System.Int32>(item.Selected ? "selected" : null
            
            #line default
            #line hidden
, 1208), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t\t\t");

            
            #line 22 "..\..\Views\Shared\story-board-column-by.cshtml"
                        Write(l(item.DisplayName));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t\t\t</option>\r\n");

            
            #line 24 "..\..\Views\Shared\story-board-column-by.cshtml"
					} 

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t</optgroup>\r\n");

            
            #line 26 "..\..\Views\Shared\story-board-column-by.cshtml"
				} 
    		} 

            
            #line default
            #line hidden
WriteLiteral("\t</select>\r\n\r\n\t<div");

WriteLiteral(" class=\"card-count-checkbox\"");

WriteLiteral(">\r\n\t\t<input");

WriteLiteral(" type=\"checkbox\"");

WriteLiteral(" class=\"isCardCountEnabled\"");

WriteLiteral(" id=\"isCardCountEnabled\"");

WriteLiteral(" name=\"isCardCountEnabled\"");

WriteAttribute("checked", Tuple.Create(" checked=\"", 1485), Tuple.Create("\"", 1516)
            
            #line 30 "..\..\Views\Shared\story-board-column-by.cshtml"
, Tuple.Create(Tuple.Create("", 1495), Tuple.Create<System.Object, System.Int32>(isCardCountEnabled
            
            #line default
            #line hidden
, 1495), false)
);

WriteLiteral(" />\r\n\t\t<label");

WriteAttribute("for", Tuple.Create(" for=\"", 1530), Tuple.Create("\"", 1553)
            
            #line 31 "..\..\Views\Shared\story-board-column-by.cshtml"
, Tuple.Create(Tuple.Create("", 1536), Tuple.Create<System.Object, System.Int32>(l("CardCount")
            
            #line default
            #line hidden
, 1536), false)
);

WriteLiteral(">Show ");

            
            #line 31 "..\..\Views\Shared\story-board-column-by.cshtml"
                                                  Write(l("CardCount'Label"));

            
            #line default
            #line hidden
WriteLiteral("</label>\r\n\t</div>\r\n\r\n");

            
            #line 34 "..\..\Views\Shared\story-board-column-by.cshtml"
  // This div is here to isolate the RollupState checkbox. Using the parent item's relation is a little confusing,
  // but there is really no other identifier available.

	foreach(var option in Model) {
		foreach(var item in option.Items) {
			if(item.Relation == "PrimaryWorkitem.Status") {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t<div");

WriteLiteral(" class=\"storyboard-customize-value-table rollupCheckbox\"");

WriteAttribute("rel", Tuple.Create(" rel=\"", 1817), Tuple.Create("\"", 1839)
            
            #line 37 "..\..\Views\Shared\story-board-column-by.cshtml"
                                                                                            , Tuple.Create(Tuple.Create("", 1823), Tuple.Create<System.Object, System.Int32>(item.Relation
            
            #line default
            #line hidden
, 1823), false)
);

WriteAttribute("style", Tuple.Create(" style=\"", 1840), Tuple.Create("\"", 1889)
            
            #line 37 "..\..\Views\Shared\story-board-column-by.cshtml"
					       , Tuple.Create(Tuple.Create("", 1848), Tuple.Create<System.Object, System.Int32>(!item.Selected ? "display:none" : null
            
            #line default
            #line hidden
, 1848), false)
);

WriteLiteral(">\r\n\t\t\t\t\t<input");

WriteLiteral(" type=\"checkbox\"");

WriteLiteral(" class=\"isRollupState\"");

WriteAttribute("id", Tuple.Create(" id=\"", 1942), Tuple.Create("\"", 1966)
            
            #line 38 "..\..\Views\Shared\story-board-column-by.cshtml"
               , Tuple.Create(Tuple.Create("", 1947), Tuple.Create<System.Object, System.Int32>(l("RollupState")
            
            #line default
            #line hidden
, 1947), false)
);

WriteAttribute("name", Tuple.Create(" name=\"", 1967), Tuple.Create("\"", 2003)
            
            #line 38 "..\..\Views\Shared\story-board-column-by.cshtml"
                                                                   , Tuple.Create(Tuple.Create("", 1974), Tuple.Create<System.Object, System.Int32>(item.Relation
            
            #line default
            #line hidden
, 1974), false), Tuple.Create(Tuple.Create("", 1990), Tuple.Create("-rollup-state", 1990), true)
);

WriteAttribute("checked", Tuple.Create(" checked=\"", 2004), Tuple.Create("\"", 2030)
            
            #line 38 "..\..\Views\Shared\story-board-column-by.cshtml"
                                                                                         , Tuple.Create(Tuple.Create("", 2014), Tuple.Create<System.Object, System.Int32>(isRollupState
            
            #line default
            #line hidden
, 2014), false)
);

WriteLiteral("/>\r\n\t\t\t\t\t<label");

WriteAttribute("for", Tuple.Create(" for=\"", 2046), Tuple.Create("\"", 2071)
            
            #line 39 "..\..\Views\Shared\story-board-column-by.cshtml"
               , Tuple.Create(Tuple.Create("", 2052), Tuple.Create<System.Object, System.Int32>(l("RollupState")
            
            #line default
            #line hidden
, 2052), false)
);

WriteLiteral(">Show ");

            
            #line 39 "..\..\Views\Shared\story-board-column-by.cshtml"
                                                  Write(l("RollupState'Label"));

            
            #line default
            #line hidden
WriteLiteral("</label>\r\n\t\t\t\t</div>\r\n");

            
            #line 41 "..\..\Views\Shared\story-board-column-by.cshtml"
			}
			else {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t<div");

WriteAttribute("rel", Tuple.Create(" rel=\"", 2150), Tuple.Create("\"", 2172)
            
            #line 42 "..\..\Views\Shared\story-board-column-by.cshtml"
, Tuple.Create(Tuple.Create("", 2156), Tuple.Create<System.Object, System.Int32>(item.Relation
            
            #line default
            #line hidden
, 2156), false)
);

WriteAttribute("style", Tuple.Create(" style=\"", 2173), Tuple.Create("\"", 2222)
            
            #line 42 "..\..\Views\Shared\story-board-column-by.cshtml"
                                         , Tuple.Create(Tuple.Create("", 2181), Tuple.Create<System.Object, System.Int32>(!item.Selected ? "display:none" : null
            
            #line default
            #line hidden
, 2181), false)
);

WriteLiteral(">\r\n\t\t\t\t</div>\r\n");

            
            #line 44 "..\..\Views\Shared\story-board-column-by.cshtml"
			}

		}
	}

            
            #line default
            #line hidden
WriteLiteral("\t");

            
            #line 47 "..\..\Views\Shared\story-board-column-by.cshtml"
	 foreach(var option in Model) {
		foreach(var item in option.Items) {
			if(item.Values.Any()) {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t<table");

WriteLiteral(" class=\"storyboard-customize-value-table value-table\"");

WriteAttribute("rel", Tuple.Create(" rel=\"", 2435), Tuple.Create("\"", 2457)
            
            #line 50 "..\..\Views\Shared\story-board-column-by.cshtml"
                                                                                        , Tuple.Create(Tuple.Create("", 2441), Tuple.Create<System.Object, System.Int32>(item.Relation
            
            #line default
            #line hidden
, 2441), false)
);

WriteAttribute("style", Tuple.Create(" style=\"", 2458), Tuple.Create("\"", 2571)
            
            #line 50 "..\..\Views\Shared\story-board-column-by.cshtml"
					                       , Tuple.Create(Tuple.Create("", 2466), Tuple.Create<System.Object, System.Int32>(!item.Selected || item.Relation == "PrimaryWorkitem.Status" && isRollupState ? "display:none" : null
            
            #line default
            #line hidden
, 2466), false)
);

WriteLiteral(" ");

            
            #line 50 "..\..\Views\Shared\story-board-column-by.cshtml"
                                                                                                                                                                                                                                                  Write(item.Relation == "PrimaryWorkitem.Status" && teamHasProcess ? "teamProcess" : null);

            
            #line default
            #line hidden
WriteLiteral(">\r\n\t\t\t\t\t<colgroup>\r\n\t\t\t\t\t\t<col");

WriteLiteral(" class=\"storyboard-customize-value-column\"");

WriteLiteral(">\r\n\t\t\t\t\t\t<col");

WriteLiteral(" class=\"storyboard-customize-cycle-start-column\"");

WriteLiteral(">\r\n\t\t\t\t\t\t<col");

WriteLiteral(" class=\"storyboard-customize-cycle-end-column\"");

WriteLiteral(">\r\n\t\t\t\t\t\t<col");

WriteLiteral(" class=\"storyboard-customize-threshold-column\"");

WriteLiteral(">\r\n\t\t\t\t\t\t<col");

WriteLiteral(" class=\"storyboard-customize-wip-column\"");

WriteLiteral(">\r\n\t\t\t\t\t\t<col");

WriteLiteral(" class=\"storyboard-customize-wip-limit-group\"");

WriteLiteral(">\r\n\t\t\t\t\t</colgroup>\r\n\t\t\t\t\t<thead>\r\n\t\t\t\t\t\t<tr>\r\n\t\t\t\t\t\t\t<th>");

            
            #line 60 "..\..\Views\Shared\story-board-column-by.cshtml"
                           Write(l("Storyboard'Customize'Value"));

            
            #line default
            #line hidden
WriteLiteral("</th>\r\n\t\t\t\t\t\t\t<th>");

            
            #line 61 "..\..\Views\Shared\story-board-column-by.cshtml"
                           Write(l("Storyboard'Customize'CycleStart"));

            
            #line default
            #line hidden
WriteLiteral("</th>\r\n\t\t\t\t\t\t\t<th>");

            
            #line 62 "..\..\Views\Shared\story-board-column-by.cshtml"
                           Write(l("Storyboard'Customize'CycleEnd"));

            
            #line default
            #line hidden
WriteLiteral("</th>\r\n\t\t\t\t\t\t\t<th>");

            
            #line 63 "..\..\Views\Shared\story-board-column-by.cshtml"
                           Write(l("Storyboard'Customize'Threshold"));

            
            #line default
            #line hidden
WriteLiteral("</th>\r\n\t\t\t\t\t\t\t<th>");

            
            #line 64 "..\..\Views\Shared\story-board-column-by.cshtml"
                           Write(l("Storyboard'Customize'WipLimit"));

            
            #line default
            #line hidden
WriteLiteral("</th>\r\n\t\t\t\t\t\t\t<th>");

            
            #line 65 "..\..\Views\Shared\story-board-column-by.cshtml"
                           Write(l("Storyboard'Customize'WipGroup"));

            
            #line default
            #line hidden
WriteLiteral("</th>\r\n\t\t\t\t\t\t</tr>\r\n\t\t\t\t\t</thead>\r\n\t\t\t\t\t<tfoot>\r\n\t\t\t\t\t\t<tr>\r\n\t\t\t\t\t\t\t" +
"<td></td>\r\n\t\t\t\t\t\t\t<td");

WriteLiteral(" colspan=\"2\"");

WriteLiteral(">");

            
            #line 69 "..\..\Views\Shared\story-board-column-by.cshtml"
                           Write(l("Storyboard'Customize'CycleThreshold"));

            
            #line default
            #line hidden
WriteLiteral("</td>\r\n\t\t\t\t\t\t\t<td>\r\n");

            
            #line 71 "..\..\Views\Shared\story-board-column-by.cshtml"
              ElviRa.Web.Gadgets.StoryBoard.CycleRange range = new ElviRa.Web.Gadgets.StoryBoard.CycleRanges(CycleRanges).Get(item.Relation);

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t\t\t\t\t<input");

WriteLiteral(" type=\"text\"");

WriteLiteral(" class=\"cycle-threshold\"");

WriteLiteral(" name=\"cycle-threshold\"");

WriteAttribute("value", Tuple.Create(" value=\"", 3763), Tuple.Create("\"", 3839)
            
            #line 72 "..\..\Views\Shared\story-board-column-by.cshtml"
      , Tuple.Create(Tuple.Create("", 3771), Tuple.Create<System.Object, System.Int32>(range.Threshold > 0 ? range.Threshold.ToString() : null
            
            #line default
            #line hidden
, 3771), false)
);

WriteLiteral(">\r\n\t\t\t\t\t\t\t\t<span");

WriteLiteral(" class=\"error\"");

WriteLiteral(" validationexpression=\"[0-9]*\"");

WriteLiteral(" validatortype=\"RegEx\"");

WriteLiteral(" style=\"display: none\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t\t\t\t\t");

            
            #line 74 "..\..\Views\Shared\story-board-column-by.cshtml"
                   Write(l("Storyboard'Customize'Threshold'MustBeNumber"));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t\t\t\t\t</span>\r\n\t\t\t\t\t\t\t</td>\r\n\t\t\t\t\t\t\t<td></td>\r\n\t\t\t\t\t\t\t<td" +
"></td>\r\n\t\t\t\t\t\t</tr>\r\n\t\t\t\t\t</tfoot>\r\n");

            
            #line 80 "..\..\Views\Shared\story-board-column-by.cshtml"
					foreach(var value in item.Values) {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t<tr");

WriteAttribute("id", Tuple.Create(" id=\"", 4163), Tuple.Create("\"", 4186)
            
            #line 81 "..\..\Views\Shared\story-board-column-by.cshtml"
               , Tuple.Create(Tuple.Create("", 4168), Tuple.Create<System.Object, System.Int32>(value.Oid.Token
            
            #line default
            #line hidden
, 4168), false)
);

WriteLiteral(">\r\n\t\t\t\t\t\t\t<td>");

            
            #line 82 "..\..\Views\Shared\story-board-column-by.cshtml"
                           Write(value.DisplayName);

            
            #line default
            #line hidden
WriteLiteral("</td>\r\n\t\t\t\t\t\t\t<td>\r\n\t\t\t\t\t\t\t\t<input");

WriteLiteral(" type=\"radio\"");

WriteAttribute("name", Tuple.Create(" name=\"", 4268), Tuple.Create("\"", 4303)
            
            #line 84 "..\..\Views\Shared\story-board-column-by.cshtml"
                  , Tuple.Create(Tuple.Create("", 4275), Tuple.Create<System.Object, System.Int32>(item.Relation
            
            #line default
            #line hidden
, 4275), false), Tuple.Create(Tuple.Create("", 4291), Tuple.Create("-cycle-start", 4291), true)
);

WriteAttribute("value", Tuple.Create(" value=\"", 4304), Tuple.Create("\"", 4330)
            
            #line 84 "..\..\Views\Shared\story-board-column-by.cshtml"
                                                                   , Tuple.Create(Tuple.Create("", 4312), Tuple.Create<System.Object, System.Int32>(value.Oid.Token
            
            #line default
            #line hidden
, 4312), false)
);

WriteAttribute("checked", Tuple.Create(" checked=\"", 4331), Tuple.Create("\"", 4381)
            
            #line 84 "..\..\Views\Shared\story-board-column-by.cshtml"
                                                                                              , Tuple.Create(Tuple.Create("", 4341), Tuple.Create<System.Object, System.Int32>(value.IsCycleStart ? "checked" : null
            
            #line default
            #line hidden
, 4341), false)
);

WriteLiteral(">\r\n\t\t\t\t\t\t\t</td>\r\n\t\t\t\t\t\t\t<td>\r\n\t\t\t\t\t\t\t\t<input");

WriteLiteral(" type=\"radio\"");

WriteAttribute("name", Tuple.Create(" name=\"", 4439), Tuple.Create("\"", 4472)
            
            #line 87 "..\..\Views\Shared\story-board-column-by.cshtml"
                 , Tuple.Create(Tuple.Create("", 4446), Tuple.Create<System.Object, System.Int32>(item.Relation
            
            #line default
            #line hidden
, 4446), false), Tuple.Create(Tuple.Create("", 4462), Tuple.Create("-cycle-end", 4462), true)
);

WriteAttribute("value", Tuple.Create(" value=\"", 4473), Tuple.Create("\"", 4499)
            
            #line 87 "..\..\Views\Shared\story-board-column-by.cshtml"
                                                                 , Tuple.Create(Tuple.Create("", 4481), Tuple.Create<System.Object, System.Int32>(value.Oid.Token
            
            #line default
            #line hidden
, 4481), false)
);

WriteAttribute("checked", Tuple.Create(" checked=\"", 4500), Tuple.Create("\"", 4548)
            
            #line 87 "..\..\Views\Shared\story-board-column-by.cshtml"
                                                                                       , Tuple.Create(Tuple.Create("", 4510), Tuple.Create<System.Object, System.Int32>(value.IsCycleEnd ? "checked" : null
            
            #line default
            #line hidden
, 4510), false)
);

WriteLiteral(">\r\n\t\t\t\t\t\t\t</td>\r\n\t\t\t\t\t\t\t<td>\r\n\t\t\t\t\t\t\t\t<input");

WriteLiteral(" type=\"number\"");

WriteLiteral(" min=\"0\"");

WriteLiteral(" class=\"threshold\"");

WriteAttribute("name", Tuple.Create(" name=\"", 4633), Tuple.Create("\"", 4658)
            
            #line 90 "..\..\Views\Shared\story-board-column-by.cshtml"
                              , Tuple.Create(Tuple.Create("", 4640), Tuple.Create<System.Object, System.Int32>(value.Oid.Token
            
            #line default
            #line hidden
, 4640), false)
);

WriteAttribute("value", Tuple.Create(" value=\"", 4659), Tuple.Create("\"", 4725)
            
            #line 90 "..\..\Views\Shared\story-board-column-by.cshtml"
                                                       , Tuple.Create(Tuple.Create("", 4667), Tuple.Create<System.Object, System.Int32>(value.Threshold > 0 ? value.Threshold.ToString() : null
            
            #line default
            #line hidden
, 4667), false)
);

WriteLiteral(">\r\n\t\t\t\t\t\t\t\t<span");

WriteLiteral(" class=\"error\"");

WriteLiteral(" validationexpression=\"[0-9]*\"");

WriteLiteral(" validatortype=\"RegEx\"");

WriteLiteral(" style=\"display: none\"");

WriteLiteral(">");

            
            #line 91 "..\..\Views\Shared\story-board-column-by.cshtml"
                                                                                                                                                                Write(l("Storyboard'Customize'Threshold'MustBeNumber"));

            
            #line default
            #line hidden
WriteLiteral("</span>\r\n\t\t\t\t\t\t\t</td>\r\n\t\t\t\t\t\t\t<td>\r\n\t\t\t\t\t\t\t\t<input");

WriteLiteral(" type=\"number\"");

WriteLiteral(" min=\"0\"");

WriteLiteral(" class=\"wip-limit\"");

WriteAttribute("name", Tuple.Create(" name=\"", 4972), Tuple.Create("\"", 4997)
            
            #line 94 "..\..\Views\Shared\story-board-column-by.cshtml"
                                    , Tuple.Create(Tuple.Create("", 4979), Tuple.Create<System.Object, System.Int32>(value.Oid.Token
            
            #line default
            #line hidden
, 4979), false)
);

WriteAttribute("value", Tuple.Create(" value=\"", 4998), Tuple.Create("\"", 5023)
            
            #line 94 "..\..\Views\Shared\story-board-column-by.cshtml"
                                                             , Tuple.Create(Tuple.Create("", 5006), Tuple.Create<System.Object, System.Int32>(value.WipLimit
            
            #line default
            #line hidden
, 5006), false)
);

WriteLiteral(">\r\n\t\t\t\t\t\t\t\t<span");

WriteLiteral(" class=\"error\"");

WriteLiteral(" validationexpression=\"[0-9]*\"");

WriteLiteral(" validatortype=\"RegEx\"");

WriteLiteral(" style=\"display: none\"");

WriteLiteral(">");

            
            #line 95 "..\..\Views\Shared\story-board-column-by.cshtml"
                                                                                                                                                               Write(l("Storyboard'Customize'WipLimit'MustBeNumber"));

            
            #line default
            #line hidden
WriteLiteral("</span>\r\n\t\t\t\t\t\t\t</td>\r\n\t\t\t\t\t\t\t<td");

WriteLiteral(" class=\"wip-groups\"");

WriteLiteral("></td>\r\n\t\t\t\t\t\t</tr>\r\n");

            
            #line 98 "..\..\Views\Shared\story-board-column-by.cshtml"
        }

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t</table>\r\n");

            
            #line 100 "..\..\Views\Shared\story-board-column-by.cshtml"
             if (item.Relation == "PrimaryWorkitem.Status" && teamHasProcess) {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t<div");

WriteLiteral(" class=\"storyboard-customize-value-table error\"");

WriteAttribute("rel", Tuple.Create(" rel=\"", 5407), Tuple.Create("\"", 5429)
            
            #line 102 "..\..\Views\Shared\story-board-column-by.cshtml"
                                                                                                  , Tuple.Create(Tuple.Create("", 5413), Tuple.Create<System.Object, System.Int32>(item.Relation
            
            #line default
            #line hidden
, 5413), false)
);

WriteAttribute("style", Tuple.Create(" style=\"", 5430), Tuple.Create("\"", 5496)
            
            #line 102 "..\..\Views\Shared\story-board-column-by.cshtml"
					                       , Tuple.Create(Tuple.Create("", 5438), Tuple.Create<System.Object, System.Int32>(!item.Selected || (isRollupState) ? "display:none" : null
            
            #line default
            #line hidden
, 5438), false)
);

WriteLiteral(">\r\n\t\t\t\t\t\t<a");

WriteAttribute("href", Tuple.Create(" href=\"", 5508), Tuple.Create("\"", 5570)
            
            #line 103 "..\..\Views\Shared\story-board-column-by.cshtml"
                                            , Tuple.Create(Tuple.Create("", 5515), Tuple.Create<System.Object, System.Int32>(Url.Action("Process", "Team", new {T = team})
            
            #line default
            #line hidden
, 5515), false)
);

WriteLiteral(" target=\"_blank\"");

WriteLiteral(">");

            
            #line 103 "..\..\Views\Shared\story-board-column-by.cshtml"
                                                                                                   Write(l("Storyboard'Customize'ColumnBy'TeamProcess"));

            
            #line default
            #line hidden
WriteLiteral("</a>\r\n\t\t\t\t\t</div>\r\n");

            
            #line 105 "..\..\Views\Shared\story-board-column-by.cshtml"
				}

            
            #line default
            #line hidden
            
            #line 106 "..\..\Views\Shared\story-board-column-by.cshtml"
                 if(item.Relation == "PrimaryWorkitem.Status") {

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t<div");

WriteLiteral(" class=\"storyboard-customize-value-table rollUpError error\"");

WriteAttribute("rel", Tuple.Create(" rel=\"", 5783), Tuple.Create("\"", 5805)
            
            #line 107 "..\..\Views\Shared\story-board-column-by.cshtml"
                                                                                                    , Tuple.Create(Tuple.Create("", 5789), Tuple.Create<System.Object, System.Int32>(item.Relation
            
            #line default
            #line hidden
, 5789), false)
);

WriteAttribute("style", Tuple.Create(" style=", 5806), Tuple.Create("", 5872)
            
            #line 107 "..\..\Views\Shared\story-board-column-by.cshtml"
                                 , Tuple.Create(Tuple.Create("", 5813), Tuple.Create<System.Object, System.Int32>(!isRollupState || !item.Selected ? "display:none" : null
            
            #line default
            #line hidden
, 5813), false)
);

WriteLiteral(">");

            
            #line 107 "..\..\Views\Shared\story-board-column-by.cshtml"
                                                                                                                              Write(l("Storyboard'Customize'ColumnBy'RollupState") + " " + item.DisplayNameLocalized);

            
            #line default
            #line hidden
WriteLiteral("</div>\r\n");

            
            #line 108 "..\..\Views\Shared\story-board-column-by.cshtml"
				}

			}

		}

	}

            
            #line default
            #line hidden
WriteLiteral("</div>\r\n\r\n<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\t$(function () {\r\n\t\tV1.Uses(\"V1.Html.Validate\");\r\n\t\tV1.Html.Validate.Register($(\'.s" +
"toryboard-customize-value-table [validatortype]\'));\r\n\t\tV1.Html.Validate.Register(" +
"\"column-by-list-type-error\");\r\n\t\t$(\'.storyboard-customize-value-table[teamProc" +
"ess] input\').prop(\"disabled\", true);\r\n\t});\r\n</script>");

        }
    }
}
#pragma warning restore 1591
