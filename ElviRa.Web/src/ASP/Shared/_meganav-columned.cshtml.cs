#pragma warning disable 1591

namespace ASP
{
    using System;
    using System.Linq;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_meganav-columned.cshtml")]
    public partial class _Views_Shared__meganav_columned_cshtml : ElviRa.Web.Views.RazorViewPage<
#nullable restore
        ElviRa.Web.Models.UI.ColumnedMenuOption
#nullable disable
    >
    {
        public _Views_Shared__meganav_columned_cshtml()
        {
        }
        public override void Execute()
        {

            
            #line 1 "..\..\Views\Shared\_meganav-columned.cshtml"
WriteLiteral("<div");

WriteAttribute("class", Tuple.Create(" class=\"", 65), Tuple.Create("\"", 125)
, Tuple.Create(Tuple.Create("", 73), Tuple.Create("meganav", 73), true)
            
            #line 1 "..\..\Views\Shared\_meganav-columned.cshtml"
                          , Tuple.Create(Tuple.Create(" ", 80), Tuple.Create<System.Object, System.Int32>(ElviRa.Web.Helper.CleanCssString(Model.ID)
            
            #line default
            #line hidden
, 81), false)
, Tuple.Create(Tuple.Create(" ", 115), Tuple.Create("fade-lift", 116), true)
);

WriteLiteral(" role=\"navigation\"");

WriteLiteral(">\r\n\t<div");

WriteLiteral(" class=\"meganav__columns\"");

WriteLiteral(">\r\n");

            
            #line 3 "..\..\Views\Shared\_meganav-columned.cshtml"
  
		foreach (var column in Model.Columns.Where(c => c.Options.Any()))
		{

            
            #line default
            #line hidden
WriteLiteral("\t\t\t<div");

WriteLiteral(" class=\"meganav__column navigation-wrapper\"");

WriteLiteral(">\r\n\t\t\t\t<span");

WriteLiteral(" class=\"meganav__header\"");

WriteLiteral(">\r\n\t\t\t\t\t<span");

WriteLiteral(" class=\"meganav__title\"");

WriteLiteral(">");

            
            #line 7 "..\..\Views\Shared\_meganav-columned.cshtml"
                                             Write(column.Text);

            
            #line default
            #line hidden
WriteLiteral("</span>\r\n");

            
            #line 8 "..\..\Views\Shared\_meganav-columned.cshtml"
					if (column.HelpTopic != null)
					{

            
            #line default
            #line hidden
            
            #line 9 "..\..\Views\Shared\_meganav-columned.cshtml"
               Write(ElviRa.Web.Controls.UIMetaRenderers.MenuOptionHelpIcon(Html, column.HelpTopic));

            
            #line default
            #line hidden
            
            #line 9 "..\..\Views\Shared\_meganav-columned.cshtml"
                                                                                       
					}

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t</span>\r\n\t\t\t\t<ul");

WriteLiteral(" class=\"navigation\"");

WriteLiteral(" role=\"menubar\"");

WriteLiteral(">\r\n");

            
            #line 12 "..\..\Views\Shared\_meganav-columned.cshtml"
					foreach (var item in column.Options)
					{

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t<li");

WriteAttribute("class", Tuple.Create(" class=\"", 617), Tuple.Create("\"", 670)
, Tuple.Create(Tuple.Create("", 625), Tuple.Create("meganav-item", 625), true)
            
            #line 13 "..\..\Views\Shared\_meganav-columned.cshtml"
, Tuple.Create(Tuple.Create(" ", 637), Tuple.Create<System.Object, System.Int32>(item.Spacer ? "spacer" : null
            
            #line default
            #line hidden
, 638), false)
);

WriteLiteral(" role=\"menuitem\"");

WriteLiteral(">\r\n");

            
            #line 14 "..\..\Views\Shared\_meganav-columned.cshtml"
							if (item.IconName != null && item.Description != null || item is ElviRa.Web.Models.UI.AvatarMenuOption)
							{

            
            #line default
            #line hidden
            
            #line 15 "..\..\Views\Shared\_meganav-columned.cshtml"
               Write(ElviRa.Web.Controls.UIMetaRenderers.MenuOptionRichLink(Html, item));

            
            #line default
            #line hidden
            
            #line 15 "..\..\Views\Shared\_meganav-columned.cshtml"
                                                                          
							}
							else
							{

            
            #line default
            #line hidden
            
            #line 18 "..\..\Views\Shared\_meganav-columned.cshtml"
               Write(ElviRa.Web.Controls.UIMetaRenderers.MenuOptionLink(Html, item));

            
            #line default
            #line hidden
            
            #line 18 "..\..\Views\Shared\_meganav-columned.cshtml"
                                                                      
							}

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t\t</li>\r\n");

            
            #line 20 "..\..\Views\Shared\_meganav-columned.cshtml"
					}

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t</ul>\r\n\t\t\t</div>\r\n");

            
            #line 23 "..\..\Views\Shared\_meganav-columned.cshtml"
		}

            
            #line default
            #line hidden
WriteLiteral("\t</div>\r\n\r\n");

            
            #line 26 "..\..\Views\Shared\_meganav-columned.cshtml"
	if (Model.Footer != null && Model.Footer.HasOptions)
	{

            
            #line default
            #line hidden
WriteLiteral("\t\t<footer>\r\n\t\t\t<ul");

WriteLiteral(" class=\"navigation\"");

WriteLiteral(" role=\"menubar\"");

WriteLiteral(">\r\n");

            
            #line 29 "..\..\Views\Shared\_meganav-columned.cshtml"
				foreach (var item in Model.Footer.Options)
				{

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t<li");

WriteLiteral(" class=\"meganav-item\"");

WriteLiteral(" role=\"menuitem\"");

WriteLiteral(">\r\n");

            
            #line 31 "..\..\Views\Shared\_meganav-columned.cshtml"
						if (item.IconName != null && item.Description != null || item is ElviRa.Web.Models.UI.AvatarMenuOption)
						{

            
            #line default
            #line hidden
            
            #line 32 "..\..\Views\Shared\_meganav-columned.cshtml"
           Write(ElviRa.Web.Controls.UIMetaRenderers.MenuOptionRichLink(Html, item));

            
            #line default
            #line hidden
            
            #line 32 "..\..\Views\Shared\_meganav-columned.cshtml"
                                                                      
						}
						else
						{

            
            #line default
            #line hidden
            
            #line 35 "..\..\Views\Shared\_meganav-columned.cshtml"
           Write(ElviRa.Web.Controls.UIMetaRenderers.MenuOptionLink(Html, item));

            
            #line default
            #line hidden
            
            #line 35 "..\..\Views\Shared\_meganav-columned.cshtml"
                                                                  
						}

            
            #line default
            #line hidden
WriteLiteral("\t\t\t\t\t</li>\r\n");

            
            #line 37 "..\..\Views\Shared\_meganav-columned.cshtml"
				}

            
            #line default
            #line hidden
WriteLiteral("\t\t\t</ul>\r\n\t\t</footer>\r\n");

            
            #line 40 "..\..\Views\Shared\_meganav-columned.cshtml"
	}

            
            #line default
            #line hidden
WriteLiteral("</div>\r\n");

        }
    }
}
#pragma warning restore 1591
