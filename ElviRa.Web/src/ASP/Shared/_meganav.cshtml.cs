#pragma warning disable 1591

namespace ASP
{
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_meganav.cshtml")]
    public partial class _Views_Shared__meganav_cshtml : ElviRa.Web.Views.RazorViewPage<
#nullable restore
        ElviRa.Web.Models.UI.MenuOption
#nullable disable
    >
    {
        public _Views_Shared__meganav_cshtml()
        {
        }
        public override void Execute()
        {

            
            #line 1 "..\..\Views\Shared\_meganav.cshtml"
WriteLiteral("<div");

WriteAttribute("class", Tuple.Create(" class=\"", 57), Tuple.Create("\"", 117)
, Tuple.Create(Tuple.Create("", 65), Tuple.Create("meganav", 65), true)
            
            #line 1 "..\..\Views\Shared\_meganav.cshtml"
                   , Tuple.Create(Tuple.Create(" ", 72), Tuple.Create<System.Object, System.Int32>(ElviRa.Web.Helper.CleanCssString(Model.ID)
            
            #line default
            #line hidden
, 73), false)
, Tuple.Create(Tuple.Create(" ", 107), Tuple.Create("fade-lift", 108), true)
);

WriteLiteral(" role=\"navigation\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"column navigation-wrapper\"");

WriteLiteral(">\r\n\t\t<ul");

WriteLiteral(" class=\"meganav__column navigation\"");

WriteLiteral(" role=\"menubar\"");

WriteLiteral(" aria-label=\"Menu\"");

WriteLiteral(">\r\n");

            
            #line 4 "..\..\Views\Shared\_meganav.cshtml"
  
			foreach (var item in Model.Options)
			{

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t<li");

WriteAttribute("class", Tuple.Create(" class=\"", 314), Tuple.Create("\"", 370)
, Tuple.Create(Tuple.Create("", 322), Tuple.Create("meganav-item", 322), true)
            
            #line 6 "..\..\Views\Shared\_meganav.cshtml"
, Tuple.Create(Tuple.Create(" ", 334), Tuple.Create<System.Object, System.Int32>(item.Spacer ? "spacer" : null
            
            #line default
            #line hidden
, 335), false)
);

WriteLiteral(" role=\"menuitem\"");

WriteLiteral(">\r\n");

            
            #line 7 "..\..\Views\Shared\_meganav.cshtml"
					if (item.IconName != null && item.Description != null || item is ElviRa.Web.Models.UI.AvatarMenuOption)
					{

            
            #line default
            #line hidden
            
            #line 8 "..\..\Views\Shared\_meganav.cshtml"
             Write(ElviRa.Web.Controls.UIMetaRenderers.MenuOptionRichLink(Html, item));

            
            #line default
            #line hidden
            
            #line 8 "..\..\Views\Shared\_meganav.cshtml"
                                                                        
					}
					else
					{

            
            #line default
            #line hidden
            
            #line 11 "..\..\Views\Shared\_meganav.cshtml"
             Write(ElviRa.Web.Controls.UIMetaRenderers.MenuOptionLink(Html, item));

            
            #line default
            #line hidden
            
            #line 11 "..\..\Views\Shared\_meganav.cshtml"
                                                                    
					}

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t</li>\r\n");

            
            #line 13 "..\..\Views\Shared\_meganav.cshtml"
			}

            
            #line default
            #line hidden
WriteLiteral("\r\n");

            
            #line 15 "..\..\Views\Shared\_meganav.cshtml"
			if (Model.HelpTopic != null)
			{

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t<li");

WriteLiteral(" class=\"meganav-item\"");

WriteLiteral(" role=\"menuitem\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t\t");

            
            #line 18 "..\..\Views\Shared\_meganav.cshtml"
               Write(ElviRa.Web.Controls.UIMetaRenderers.MenuOptionHelpIconCaption(Html, Model.HelpTopic));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t\t</li>\r\n");

            
            #line 20 "..\..\Views\Shared\_meganav.cshtml"
			}

            
            #line default
            #line hidden
WriteLiteral("\t\t</ul>\r\n\t</div>\r\n</div>");

        }
    }
}
#pragma warning restore 1591
