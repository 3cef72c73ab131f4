#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.Web;
    using System.Web.Helpers;
    using System.Web.Mvc;
    using System.Web.Mvc.Ajax;
    using System.Web.Mvc.Html;
    using System.Web.Routing;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.WebPages;
    using ElviRa.Web;
    using ElviRa.Web.Models;
    

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/EpicBoard/new-card.cshtml")]
    public class _Views_EpicBoard_new_card_cshtml : ElviRa.Web.Views.RazorViewPage<dynamic> {

        #line hidden

        public _Views_EpicBoard_new_card_cshtml() {
        }

        public override void Execute() {
            
            #line 4 "..\..\Views\EpicBoard\new-card.cshtml"
      
    var rowid = (string) ViewData["rowid"];
    var colid = (string) ViewData["colid"];
    var gadgetId = (string) ViewData["gadgetId"];
    var epicIconColor = "color-eggplant";
    var newCardId = unique();
    var textFieldId = unique();
    var addCardUrl = (string) ViewData["addnewcardurl"];
  

WriteLiteral("\r\n\r\n<div");

WriteAttribute("id", Tuple.Create(" id=\"", 290), Tuple.Create("\"", 302)
            
            #line 14 "..\..\Views\EpicBoard\new-card.cshtml"
         , Tuple.Create(Tuple.Create("", 295), Tuple.Create<System.Object, System.Int32>(newCardId
            
            #line default
            #line hidden
, 295), false)
);

WriteLiteral(" class=\"epic-card new-card\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"content\"");

WriteLiteral(">\r\n\t\t<span");

WriteLiteral(" class=\"drop-indicator\"");

WriteLiteral("></span>\r\n\r\n\t\t<div");

WriteLiteral(" class=\"identity\"");

WriteLiteral(">\r\n\t\t\t<div");

WriteLiteral(" class=\"identity-left\"");

WriteLiteral(">\r\n\t\t\t\t<span");

WriteLiteral(" class=\"ico asset-icon\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t");

            
            #line 27 "..\..\Views\EpicBoard\new-card.cshtml"
               Write(Html.Partial("_icon", new IconModel("epic-icon", "new-epic") {ClassName = "epic-card-svg-icon", Color =  epicIconColor})); 

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t</span>\r\n\t\t\t\t<span");

WriteAttribute("class", Tuple.Create(" class=\"", 667), Tuple.Create("\"", 697)
, Tuple.Create(Tuple.Create("", 675), Tuple.Create("number", 675), true)
, Tuple.Create(Tuple.Create(" ", 681), Tuple.Create("page", 682), true)
            
            #line 29 "..\..\Views\EpicBoard\new-card.cshtml"
               , Tuple.Create(Tuple.Create(" ", 686), Tuple.Create<System.Object, System.Int32>(epicIconColor
            
            #line default
            #line hidden
, 687), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t");

            
            #line 30 "..\..\Views\EpicBoard\new-card.cshtml"
               Write("E-00000"); 

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t</span>\r\n\t\t\t</div>\r\n\t\t\t<div");

WriteLiteral(" class=\"identity-right\"");

WriteLiteral(">\r\n\t\t\t\t<span");

WriteLiteral(" class=\"epic-card-actions-container menu-item\"");

WriteLiteral(">\r\n\t\t\t\t\t<a");

WriteLiteral(" class=\"epic-card-actions close\"");

WriteLiteral("\r\n\t\t\t\t\t   onclick=\"V1Next.Gadgets.Boards.RemoveNewCard(event, this)\"");

WriteLiteral(">\r\n\t\t\t\t\t\t<span");

WriteLiteral(" class=\"close\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t\t\t");

            
            #line 36 "..\..\Views\EpicBoard\new-card.cshtml"
                       Write(Html.Partial("_icon", new IconModel("close", string.Empty)));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t\t\t</span>\r\n\t\t\t\t\t</a>\r\n\t\t\t\t</span>\r\n\t\t\t</div>\r\n\t\t</div>\r\n\t\t<div");

WriteLiteral(" class=\"title\"");

WriteLiteral(">\r\n\t\t\t<input");

WriteAttribute("id", Tuple.Create(" id=\"", 1124), Tuple.Create("\"", 1141)
            
            #line 44 "..\..\Views\EpicBoard\new-card.cshtml"
 , Tuple.Create(Tuple.Create("", 1129), Tuple.Create<System.Object, System.Int32>(textFieldId
            
            #line default
            #line hidden
, 1129), false)
);

WriteLiteral("\r\n\t\t\t       data-gadgetid=\"");

            
            #line 45 "..\..\Views\EpicBoard\new-card.cshtml"
                           Write(gadgetId);

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral("\r\n\t\t\t       data-url=\"");

            
            #line 46 "..\..\Views\EpicBoard\new-card.cshtml"
                            Write(addCardUrl);

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral("\r\n\t\t\t       data-colid=\"");

            
            #line 47 "..\..\Views\EpicBoard\new-card.cshtml"
                            Write(colid);

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral("\r\n\t\t\t       data-rowid=\"");

            
            #line 48 "..\..\Views\EpicBoard\new-card.cshtml"
                            Write(rowid);

            
            #line default
            #line hidden
WriteLiteral("\"");

WriteLiteral("\r\n\t\t\t       type=\"text\"");

WriteAttribute("onkeydown", Tuple.Create("\r\n\t\t\t       onkeydown=\"", 1301), Tuple.Create("\"", 1382)
, Tuple.Create(Tuple.Create("", 1324), Tuple.Create("V1Next.Gadgets.Boards.NewCardKeyDown(event,", 1324), true)
, Tuple.Create(Tuple.Create(" ", 1367), Tuple.Create("this,", 1368), true)
            
            #line 49 "..\..\Views\EpicBoard\new-card.cshtml"
    , Tuple.Create(Tuple.Create(" ", 1373), Tuple.Create<System.Object, System.Int32>(newCardId
            
            #line default
            #line hidden
, 1374), false)
, Tuple.Create(Tuple.Create("", 1381), Tuple.Create(")", 1381), true)
);

WriteLiteral("/>\r\n\t\t</div>\r\n\t\t<button");

WriteLiteral(" type=\"button\"");

WriteLiteral(" class=\"right alt-btn\"");

WriteAttribute("onclick", Tuple.Create(" onclick=\"", 1442), Tuple.Create("\"", 1530)
, Tuple.Create(Tuple.Create("", 1452), Tuple.Create("V1Next.Gadgets.Boards.AddCardButtonClick(event,", 1452), true)
            
            #line 52 "..\..\Views\EpicBoard\new-card.cshtml"
   , Tuple.Create(Tuple.Create(" ", 1499), Tuple.Create<System.Object, System.Int32>(newCardId
            
            #line default
            #line hidden
, 1500), false)
, Tuple.Create(Tuple.Create("", 1507), Tuple.Create(",", 1507), true)
            
            #line 52 "..\..\Views\EpicBoard\new-card.cshtml"
                            , Tuple.Create(Tuple.Create(" ", 1508), Tuple.Create<System.Object, System.Int32>(textFieldId
            
            #line default
            #line hidden
, 1509), false)
, Tuple.Create(Tuple.Create("", 1521), Tuple.Create(",", 1521), true)
, Tuple.Create(Tuple.Create(" ", 1522), Tuple.Create("\'Epic\')", 1523), true)
);

WriteLiteral(">");

            
            #line 52 "..\..\Views\EpicBoard\new-card.cshtml"
                                                                                              Write(l("Link'Add Epic"));

            
            #line default
            #line hidden
WriteLiteral("</button>\r\n\t\t<div");

WriteLiteral(" class=\"bottom-content\"");

WriteLiteral(">\r\n\t\t</div>\r\n\t</div>\r\n</div>");

        }
    }
}
#pragma warning restore 1591
