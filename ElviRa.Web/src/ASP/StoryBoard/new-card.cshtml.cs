namespace ASP { using System; using System.Web.Mvc.Html; using JALVERIA=ElviRa.Web.Models; using ElviRa.Web.Models;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/StoryBoard/new-card.cshtml")]
    public class _Views_StoryBoard_new_card_cshtml : ElviRa.Web.Views.RazorViewPage<object> {
        public _Views_StoryBoard_new_card_cshtml() {
        }
        public override void Execute() {

	var rowId = (string)ViewData["rowid"];
	var colId = (string)ViewData["colid"];
	var teamId = (string)ViewData["teamid"];
	var gadgetId = (string)ViewData["gadgetId"];
	var iconColor = "color-eggplant";
	var uniqueId = unique();
	var inputId = unique();
	var addNewCardUrl = (string)ViewData["addnewcardurl"];
	var defectEnabled = (bool)ViewData["defectenabled"];

WriteLiteral("\r\n\r\n<div");

WriteAttribute("id", Tuple.Create(" id=\"", 388), Tuple.Create("\"", 400)
, Tuple.Create(Tuple.Create("", 393), Tuple.Create<System.Object, System.Int32>(uniqueId
, 393), false)
);

WriteLiteral(" class=\"gadget StoryBoardCard story-card-container new-card\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"content story-card\"");

WriteLiteral(">\r\n\t\t<span");

WriteLiteral(" class=\"drop-indicator\"");

WriteLiteral("></span>\r\n\t\t<div");

WriteLiteral(" class=\"identity\"");

WriteLiteral(">\r\n\t\t\t<div");

WriteLiteral(" class=\"identity-left\"");

WriteLiteral(">\r\n\t\t\t\t<span");

WriteLiteral(" class=\"ico asset-icon\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t");

            
#line 69 "O:\Projects\ElviRa.Web\Views\StoryBoard\new-card.cshtml"
Write(Html.Partial("_icon", new IconModel("story", "new-story") {ClassName="story-card-svg-icon", Color=iconColor}));

            
            #line default
            #line hidden

WriteLiteral("\r\n\t\t\t\t</span>\r\n\t\t\t\t<span");

WriteLiteral(" class=\"number\"");

WriteLiteral("></span>\r\n\t\t\t</div>\r\n\t\t\t<div");

WriteLiteral(" class=\"identity-right\"");

WriteLiteral(">\r\n\t\t\t\t<span");

WriteLiteral(" class=\"story-card-actions-container menu-item\"");

WriteLiteral(">\r\n\t\t\t\t\t<a");

WriteLiteral(" class=\"story-card-actions close\"");

WriteLiteral("\r\n\t\t\t\t\t   onclick=\"V1Next.Gadgets.Boards.RemoveNewCard(event, this)\"");

WriteLiteral(">\r\n\t\t\t\t\t\t<span");

WriteLiteral(" class=\"close\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t\t\t");

            
#line 76 "O:\Projects\ElviRa.Web\Views\StoryBoard\new-card.cshtml"
Write(Html.Partial("_icon", new IconModel("close", "")));

            
            #line default
            #line hidden

WriteLiteral("\r\n\t\t\t\t\t\t</span>\r\n\t\t\t\t\t</a>\r\n\t\t\t\t</span>\r\n\t\t\t</div>\r\n\t\t</div>\r\n\t\t<div");

WriteLiteral(" class=\"title\"");

WriteLiteral(">\r\n\t\t\t<input");

WriteAttribute("id", Tuple.Create(" id=\"", 1234), Tuple.Create("\"", 1251)
, Tuple.Create(Tuple.Create("", 1239), Tuple.Create<System.Object, System.Int32>(inputId
, 1239), false)
);

WriteLiteral("\r\n\t\t\t       data-gadgetid=\"");

            
#line 88 "O:\Projects\ElviRa.Web\Views\StoryBoard\new-card.cshtml"
Write(gadgetId);

            
            #line default
            #line hidden

WriteLiteral("\"");

WriteLiteral("\r\n\t\t\t       data-url=\"");

            
#line 89 "O:\Projects\ElviRa.Web\Views\StoryBoard\new-card.cshtml"
Write(addNewCardUrl);

            
            #line default
            #line hidden

WriteLiteral("\"");

WriteLiteral("\r\n\t\t\t       data-colid=\"");

            
#line 90 "O:\Projects\ElviRa.Web\Views\StoryBoard\new-card.cshtml"
Write(colId);

            
            #line default
            #line hidden

WriteLiteral("\"");

WriteLiteral("\r\n\t\t\t       data-rowid=\"");

            
#line 91 "O:\Projects\ElviRa.Web\Views\StoryBoard\new-card.cshtml"
Write(rowId);

            
            #line default
            #line hidden

WriteLiteral("\"");

WriteLiteral("\r\n\t\t\t       data-teamid=\"");

            
#line 92 "O:\Projects\ElviRa.Web\Views\StoryBoard\new-card.cshtml"
Write(teamId);

            
            #line default
            #line hidden

WriteLiteral("\"");

WriteLiteral("\r\n\t\t\t       type=\"text\"");

WriteAttribute("placeholder", Tuple.Create("\r\n\t\t\t       placeholder=", 1444), Tuple.Create("", 1498)
, Tuple.Create(Tuple.Create("", 1468), Tuple.Create<System.Object, System.Int32>(l("AttributeDefinition'Name")
, 1468), false)
);

WriteAttribute("onkeydown", Tuple.Create("\r\n\t\t\t       onkeydown=\"", 1498), Tuple.Create("\"", 1579)
, Tuple.Create(Tuple.Create("", 1521), Tuple.Create("V1Next.Gadgets.Boards.NewCardKeyDown(event,", 1521), true)
, Tuple.Create(Tuple.Create(" ", 1564), Tuple.Create("this,", 1565), true)
, Tuple.Create(Tuple.Create(" ", 1570), Tuple.Create<System.Object, System.Int32>(uniqueId
, 1571), false)
, Tuple.Create(Tuple.Create("", 1578), Tuple.Create(")", 1578), true)
);

WriteLiteral("/>\r\n\t\t</div>\r\n\t\t<div");

WriteLiteral(" class=\"asset-chooser\"");

WriteLiteral(">\r\n\t\t\t<button");

WriteLiteral(" type=\"button\"");

WriteLiteral(" class=\"btn-story alt-btn left\"");

WriteAttribute("onclick", Tuple.Create(" onclick=\"", 1680), Tuple.Create("\"", 1769)
, Tuple.Create(Tuple.Create("", 1690), Tuple.Create("V1Next.Gadgets.Boards.AddCardButtonClick(event,", 1690), true)
, Tuple.Create(Tuple.Create(" ", 1737), Tuple.Create<System.Object, System.Int32>(uniqueId
, 1738), false)
, Tuple.Create(Tuple.Create("", 1745), Tuple.Create(",", 1745), true)
, Tuple.Create(Tuple.Create(" ", 1746), Tuple.Create<System.Object, System.Int32>(inputId
, 1747), false)
, Tuple.Create(Tuple.Create("", 1759), Tuple.Create(",", 1759), true)
, Tuple.Create(Tuple.Create(" ", 1760), Tuple.Create("\'Story\')", 1761), true)
);

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

            
#line 104 "O:\Projects\ElviRa.Web\Views\StoryBoard\new-card.cshtml"
Write(l("Link'Add Story"));

            
            #line default
            #line hidden

WriteLiteral("\r\n\t\t\t</button>\r\n");

            
#line 106 "O:\Projects\ElviRa.Web\Views\StoryBoard\new-card.cshtml"
			if (defectEnabled) {

            
            #line default
            #line hidden

WriteLiteral("\t\t\t\t<button");

WriteLiteral(" type=\"button\"");

WriteLiteral(" class=\"btn-defect alt-btn right\"");

WriteAttribute("onclick", Tuple.Create(" onclick=\"", 1900), Tuple.Create("\"", 1990)
, Tuple.Create(Tuple.Create("", 1910), Tuple.Create("V1Next.Gadgets.Boards.AddCardButtonClick(event,", 1910), true)
, Tuple.Create(Tuple.Create(" ", 1957), Tuple.Create<System.Object, System.Int32>(uniqueId
, 1958), false)
, Tuple.Create(Tuple.Create("", 1965), Tuple.Create(",", 1965), true)
, Tuple.Create(Tuple.Create(" ", 1966), Tuple.Create<System.Object, System.Int32>(inputId
, 1967), false)
, Tuple.Create(Tuple.Create("", 1979), Tuple.Create(",", 1979), true)
, Tuple.Create(Tuple.Create(" ", 1980), Tuple.Create("\'Defect\')", 1981), true)
);

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t");

            
#line 109 "O:\Projects\ElviRa.Web\Views\StoryBoard\new-card.cshtml"
Write(l("Link'Add Defect"));

            
            #line default
            #line hidden

WriteLiteral("\r\n\t\t\t\t</button>\r\n");

            
#line 111 "O:\Projects\ElviRa.Web\Views\StoryBoard\new-card.cshtml"
			}

            
            #line default
            #line hidden

WriteLiteral("\t\t</div>\r\n\t\t<div");

WriteLiteral(" class=\"bottom-content\"");

WriteLiteral(">\r\n\t\t</div>\r\n\t</div>\r\n</div>");
        }
    }
}
#pragma warning restore 1591
