#pragma warning disable 1591

namespace ASP
{
    using System;
    using ElviRa.Utility.Extensions;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/story-board-colorizer.cshtml")]
    public class _Views_Shared_story_board_colorizer_cshtml : ElviRa.Web.Views.RazorViewPage<object>
    {
        public _Views_Shared_story_board_colorizer_cshtml()
        {
        }
        public override void Execute()
        {

		
			var model = (System.Collections.Generic.IList<ElviRa.Web.Gadgets.StoryBoardPivotList>)ViewData["colorByRelations"];
		
            WriteLiteral("\r\n\r\n<div");

            WriteLiteral(" class=\"storyboard-customize-panel color-by-graphic\"");

            WriteLiteral(">\r\n\r\n\t<div");

            WriteLiteral(" class=\"storyboard-customize-header\"");

            WriteLiteral(">");

            
            #line 7 "..\..\Views\Shared\story-board-colorizer.cshtml"
Write(this.l("Storyboard'Customize'Colors"));

            
            #line default
            #line hidden


            WriteLiteral("</div>\r\n\r\n\t<select");

            WriteLiteral(" id=\"color-by-list-type\"");

            WriteLiteral(">\r\n\t\t<option");

            WriteLiteral(" value=\"\"");

            WriteLiteral(">");

            
            #line 10 "..\..\Views\Shared\story-board-colorizer.cshtml"
                      Write(this.l("Storyboard'Customize'ListChooserPrompt"));

            
            #line default
            #line hidden


            WriteLiteral("</option>\r\n");

            
            #line 11 "..\..\Views\Shared\story-board-colorizer.cshtml"
		

			foreach (ElviRa.Web.Gadgets.StoryBoardPivotList pivots in model) {
				if (!pivots.Items.IsEmpty()) {


            WriteLiteral("\t\t\t\t<optgroup");

            WriteAttribute("label", Tuple.Create(" label=\"", 458), Tuple.Create("\"", 489)
            
            #line 16 "..\..\Views\Shared\story-board-colorizer.cshtml"
, Tuple.Create(Tuple.Create("", 466), Tuple.Create<System.Object, System.Int32>(this.l(pivots.Heading)
            
            #line default
            #line hidden
, 466), false)
);

            WriteLiteral(">\r\n");

            
            #line 17 "..\..\Views\Shared\story-board-colorizer.cshtml"
					

					foreach (ElviRa.Web.Gadgets.StoryBoardPivotListItem pivot in pivots.Items) {
						
            WriteLiteral("\t\t\t\t\t\t<option");

            WriteAttribute("value", Tuple.Create(" value=\"", 563), Tuple.Create("\"", 591)
            
            #line 19 "..\..\Views\Shared\story-board-colorizer.cshtml"
, Tuple.Create(Tuple.Create("", 571), Tuple.Create<System.Object, System.Int32>(pivot.Relation
            
            #line default
            #line hidden
, 571), false)
);

            WriteAttribute("selected", Tuple.Create(" selected=\"", 592), Tuple.Create("\"", 644)
            
            #line 19 "..\..\Views\Shared\story-board-colorizer.cshtml"
, Tuple.Create(Tuple.Create("", 603), Tuple.Create<System.Object, System.Int32>(pivot.IsColorBy ? "selected" : null
            
            #line default
            #line hidden
, 603), false)
);

            WriteLiteral(">");

            
            #line 19 "..\..\Views\Shared\story-board-colorizer.cshtml"
                                                                                                                                             Write(this.l(pivot.DisplayName));

            
            #line default
            #line hidden


            WriteLiteral("</option>\r\n");

            
            #line 20 "..\..\Views\Shared\story-board-colorizer.cshtml"
						
					}


            WriteLiteral("\t\t\t\t</optgroup>\r\n");

            
            #line 23 "..\..\Views\Shared\story-board-colorizer.cshtml"
						
				}
			}
			

            WriteLiteral("\r\n\t</select>\r\n\t<span");

            WriteLiteral(" id=\"color-by-list-type-error\"");

            WriteLiteral(" class=\"error\"");

            WriteLiteral(" validatortype=\"Custom\"");

            WriteLiteral(" clientvalidationfunction=\"V1Next.Gadgets.StoryboardCustomizer.ColorByListT" +
"ypeValidator\"");

            WriteLiteral(" style=\"display: none\"");

            WriteLiteral(">");

            
            #line 36 "..\..\Views\Shared\story-board-colorizer.cshtml"
Write(this.l("Storyboard'Customize'ColorByListType'Error"));

            
            #line default
            #line hidden


            WriteLiteral("</span>\r\n");

            
            #line 37 "..\..\Views\Shared\story-board-colorizer.cshtml"
	foreach ( ElviRa.Web.Gadgets.StoryBoardPivotList pivots in model ) {
		foreach ( ElviRa.Web.Gadgets.StoryBoardPivotListItem pivot in pivots.Items ) {
			

            WriteLiteral("\t\t\t<ul");

            WriteAttribute("rel", Tuple.Create(" rel=\"", 1083), Tuple.Create("\"", 1109)
            
            #line 39 "..\..\Views\Shared\story-board-colorizer.cshtml"
, Tuple.Create(Tuple.Create("", 1089), Tuple.Create<System.Object, System.Int32>(pivot.Relation
            
            #line default
            #line hidden
, 1089), false)
);

            WriteAttribute("class", Tuple.Create(" class=\"", 1110), Tuple.Create("\"", 1172)
            
            #line 39 "..\..\Views\Shared\story-board-colorizer.cshtml"
, Tuple.Create(Tuple.Create("", 1118), Tuple.Create("color-palette", 1118), true)
, Tuple.Create(Tuple.Create(" ", 1131), Tuple.Create<System.Object, System.Int32>(!pivot.IsColorBy ? "hidden" : null
            
            #line default
            #line hidden
, 1132), false)
);

            WriteLiteral(">\r\n");

            
            #line 40 "..\..\Views\Shared\story-board-colorizer.cshtml"
				
				foreach ( ElviRa.Web.Gadgets.StoryBoardPivotListValue value in pivot.Values ) {


            WriteLiteral("\t\t\t\t\t<li>");

            
            #line 43 "..\..\Views\Shared\story-board-colorizer.cshtml"
              Write(value.DisplayName);

            
            #line default
            #line hidden


            WriteLiteral("</li>\r\n");

            
            #line 44 "..\..\Views\Shared\story-board-colorizer.cshtml"
				}
				

            WriteLiteral("\t\t\t</ul>\r\n");

            
            #line 47 "..\..\Views\Shared\story-board-colorizer.cshtml"
		}
	}
	

            WriteLiteral("\r\n\r\n</div>\r\n\r\n<script");

            WriteLiteral(" type=\"text/javascript\"");

            WriteLiteral(">\r\n\t$(function () {\r\n\t\tV1.Uses(\"V1.Html.Validate\");\r\n\t\tV1.Html.Validate.Register(\"color-by" +
"-list-type-error\");\r\n\t\t$(\'#color-by-list-type\').change(V1Next.Gadgets.StoryboardCus" +
"tomizer.ColorByListTypeChange);\r\n\t});\r\n\r\n</script>");

        }
    }
}
#pragma warning restore 1591
