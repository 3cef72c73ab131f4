#pragma warning disable 1591

namespace ASP
{
    using System.Web.Mvc.Html;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/Shared/_notificationsicon.cshtml")]
    public partial class _Views_Shared__notificationsicon_cshtml : ElviRa.Web.Views.RazorViewPage<
#nullable restore
        ElviRa.Web.Models.NotificationsIconViewModel
#nullable disable
    >
    {
        public _Views_Shared__notificationsicon_cshtml()
        {
        }
        public override void Execute()
        {

            
            #line 1 "..\..\Views\Shared\_notificationsicon.cshtml"
 if (Model.Enabled)
{

            
            #line default
            #line hidden
WriteLiteral("\t<li");

WriteLiteral(" class=\"notification-icon-container\"");

WriteLiteral(">\r\n\t\t<a");

WriteLiteral(" id=\"NotificationIcon\"");

WriteLiteral(">\r\n\t\t\t<span");

WriteLiteral(" class=\"ico\"");

WriteLiteral(">\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 6 "..\..\Views\Shared\_notificationsicon.cshtml"
           Write(Html.Partial("_icon", new ElviRa.Web.Models.IconModel("mail", "mail")));

            
            #line default
            #line hidden
WriteLiteral("\r\n\t\t\t</span>\r\n\t\t</a>\r\n\t</li>\r\n");

WriteLiteral("\t<script");

WriteLiteral(" type=\"text/javascript\"");

WriteLiteral(">\r\n\r\n\t\t$(function() {\r\n\t\t\tvar notificationsConfig = ");

            
            #line 13 "..\..\Views\Shared\_notificationsicon.cshtml"
                                        Write(json(Model));

            
            #line default
            #line hidden
WriteLiteral(";\r\n\t\t\tV1Next.Gadgets.NotificationIcon.Register(notificationsConfig.OidToken,\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 15 "..\..\Views\Shared\_notificationsicon.cshtml"
       Write(json(l("Text`UnreadMesages")));

            
            #line default
            #line hidden
WriteLiteral(",\r\n");

WriteLiteral("\t\t\t\t");

            
            #line 16 "..\..\Views\Shared\_notificationsicon.cshtml"
       Write(json(l("Text`ReadMessages")));

            
            #line default
            #line hidden
WriteLiteral(",\r\n\t\t\t\tnotificationsConfig.Inbox,\r\n\t\t\t\tnotificationsConfig.ToasterEnabled);\r\n" +
"\t\t})\r\n\t</script>\r\n");

            
            #line 20 "..\..\Views\Shared\_notificationsicon.cshtml"
}

            
            #line default
            #line hidden
        }
    }
}
#pragma warning restore 1591
