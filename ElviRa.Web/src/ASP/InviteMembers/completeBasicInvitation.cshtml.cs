namespace ASP
{
    using System;
    using ElviRa.Web.Models.InviteMembers;

    
    #line 1 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
    
    #line default
    #line hidden
    
    #line 10 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
using ElviRa.Web;

#line default
#line hidden
    
    #line 2 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
using System.Web.Mvc.Html;

#line default
#line hidden
    
    #line 3 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
    using ElviRa.Web.Extensions;
    
    #line default
    #line hidden
    using System.Web;
    
    #line 4 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
    using System.Web.Helpers;
    
    #line default
    #line hidden
    
    #line 6 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
    using System.Web.Mvc;
    
    #line default
    #line hidden
    using System.Web.Mvc.Ajax;
    
    #line 7 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
    using System.Web.UI;
    
    #line default
    #line hidden
    
    #line 5 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
    
    #line default
    #line hidden
    using ElviRa.Web.Models;
    
    #line 8 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
    using WebActivatorEx;
    
    #line default
    #line hidden
    using ElviRa.Web.Views;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("RazorGenerator", "2.0.0.0")]
    [System.Web.WebPages.PageVirtualPathAttribute("~/Views/InviteMembers/completeBasicInvitation.cshtml")]
    public class _Views_InviteMembers_completeBasicInvitation_cshtml : ElviRa.Web.Views.RazorViewPage<ElviRa.Web.Models.InviteMembers.CompleteBasicInvitiationViewModel>
    {
        public _Views_InviteMembers_completeBasicInvitation_cshtml()
        {
        }
        public override void Execute()
        {
  
#line 12 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
Layout = "~/Views/Shared/standalone.cshtml";
    Page.Title = l("PageTitle'Member'CompleteInvitation");
    int maxUploadBytes = Global.MaxUploadBytes;

#line default
#line hidden
WriteLiteral("\r\n\r\n");

DefineSection("header", () => {

WriteLiteral("\r\n\t<link type=\"text/css\" rel=\"stylesheet\"");

WriteAttribute("href", Tuple.Create(" href=\"", 296), Tuple.Create("\"", 324)
, Tuple.Create(Tuple.Create("", 303), Tuple.Create<System.Object, System.Int32>(style("phoenix.css")
, 303), false)
);

WriteLiteral(">\r\n");

WriteLiteral("\t");

      
#line 19 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
Write(FormatScriptWithTag("V1Next.Common.SvgBundle(#)", SvgBundlePath));

#line default
#line hidden
WriteLiteral("\r\n");

});

WriteLiteral(@"
<div class=""login-bg""></div>
<div class=""login-pattern""></div>
<div class=""login-content"">
<div class=""login-container"">
<div class=""login-form invitation no-optional-steps"">
	<div class=""complete-invitation"">
		<div class=""login"">
				<div class=""welcome-message"">
");

WriteLiteral("\t\t\t\t\t");

      
#line 33 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
Write(Html.Partial("_Logo-full"));

#line default
#line hidden
WriteLiteral("\r\n\t\t\t\t\t<span class=\"welcome-content\">\r\n\t\t\t\t\t\t<h1 class=\"title\">");

      
#line 35 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
Write(l("LandingPage'InvitedMember'Welcome"));

#line default
#line hidden
WriteLiteral("</h1>\r\n\t\t\t\t\t\t<div class=\"description\">");

      
#line 36 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
Write(l("LandingPage'InvitedMember'Description"));

#line default
#line hidden
WriteLiteral("</div>\r\n\t\t\t\t\t</span>\r\n\t\t\t\t</div>\r\n\r\n\r\n");

      
#line 39 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
if (HasValidationSummary())
{

#line default
#line hidden
WriteLiteral("<ul class=\"error\">\r\n");

foreach (MvcHtmlString message in LocalizedValidationSummary())
{
WriteLiteral("<li>");

Write(message);

WriteLiteral("</li>\r\n");

}

WriteLiteral("\r\n\t\t\t</ul>\r\n");

}

WriteLiteral("\r\n\r\n\t\t\t<form");

WriteAttribute("action", Tuple.Create(" action=\"", 1099), Tuple.Create("\"", 1146)
, Tuple.Create(Tuple.Create("", 1108), Tuple.Create<System.Object, System.Int32>(Url.Action("CompleteBasicInvitation")
, 1108), false)
);

WriteLiteral(" method=\"post\" id=\"complete_invitation\" enctype=\"multipart/form-data\">\r\n\t\t\t\t<input" +
" type=\"hidden\" name=\"InvitationToken\"");

WriteAttribute("value", Tuple.Create(" value=\"", 1266), Tuple.Create("\"", 1298)
, Tuple.Create(Tuple.Create("", 1274), Tuple.Create<System.Object, System.Int32>(Model.InvitationToken
, 1274), false)
);

WriteLiteral(">\r\n\t\t\t\t<div class=\"landing-setup\">\r\n\t\t\t\t\t<div class=\"left\">\r\n\t\t\t\t\t\t<h2 clas" +
"s=\"step1\">\r\n\t\t\t\t\t\t\t<span class=\"step\">1</span>\r\n\t\t\t\t\t\t</h2>\r\n\t\t\t\t\t\t<" +
"div>\r\n\t\t\t\t\t\t\t<label for=\"username\">\r\n");

WriteLiteral("\t\t\t\t\t\t\t\t");

      
#line 53 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
Write(l("AttributeDefinition'Username'Member"));

#line default
#line hidden
WriteLiteral("<em class=\"error\">*</em>\r\n\t\t\t\t\t\t\t</label>\r\n\t\t\t\t\t\t\t<label class=\"error\" generated=\"true\" for=\"username\">");

      
#line 55 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
Write(this.LocalizedValidationTextFor(x => x.Username));

#line default
#line hidden
WriteLiteral("</label>\r\n\t\t\t\t\t\t\t<input id=\"username\" type=\"text\"");

WriteAttribute("name", Tuple.Create(" name=\"", 1726), Tuple.Create("\"", 1758)
, Tuple.Create(Tuple.Create("", 1733), Tuple.Create<System.Object, System.Int32>(this.NameFor(m => m.Username)
, 1733), false)
);

WriteAttribute("value", Tuple.Create(" value=\"", 1759), Tuple.Create("\"", 1784)
, Tuple.Create(Tuple.Create("", 1767), Tuple.Create<System.Object, System.Int32>(Model.Username
, 1767), false)
);

WriteLiteral(">\r\n\t\t\t\t\t\t</div>\r\n\t\t\t\t\t\t<div>\r\n\t\t\t\t\t\t\t<label for=\"password\">\r\n");

WriteLiteral("\t\t\t\t\t\t\t\t");

      
#line 60 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
Write(l("InviteMember'Password"));

#line default
#line hidden
WriteLiteral("<em class=\"error\">*</em>\r\n\t\t\t\t\t\t\t</label>\r\n\t\t\t\t\t\t\t<label class=\"error\" gen" +
"erated=\"true\" for=\"password\">");

      
#line 62 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
Write(this.LocalizedValidationTextFor(x => x.Password));

#line default
#line hidden
WriteLiteral("</label>\r\n\t\t\t\t\t\t\t<input id=\"password\" type=\"password\"");

WriteAttribute("name", Tuple.Create(" name=\"", 2083), Tuple.Create("\"", 2115)
, Tuple.Create(Tuple.Create("", 2090), Tuple.Create<System.Object, System.Int32>(this.NameFor(m => m.Password)
, 2090), false)
);

WriteLiteral(@">
						</div>
						<div>
							<label for=""confirm_password"">");

      
#line 66 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
                                     Write(l("InviteMember'ConfirmPassword"));

#line default
#line hidden
WriteLiteral("</label>\r\n\t\t\t\t\t\t\t<label class=\"error\" generated=\"true\" for=\"confirm_password\">");

      
#line 67 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
Write(this.LocalizedValidationTextFor(x => x.ConfirmPassword));

#line default
#line hidden
WriteLiteral("</label>\r\n\t\t\t\t\t\t\t<input id=\"confirm_password\" type=\"password\"");

WriteAttribute("name", Tuple.Create(" name=\"", 2409), Tuple.Create("\"", 2448)
, Tuple.Create(Tuple.Create("", 2416), Tuple.Create<System.Object, System.Int32>(this.NameFor(m => m.ConfirmPassword)
, 2416), false)
);

WriteLiteral(">\r\n\t\t\t\t\t\t</div>\r\n\t\t\t\t\t</div>\r\n\t\t\t\t\t<div class=\"right\">\r\n\t\t\t\t\t\t<h2 clas" +
"s=\"step2\">\r\n\t\t\t\t\t\t\t<span class=\"step\">2</span>\r\n\t\t\t\t\t\t</h2>\r\n\t\t\t\t\t\t<" +
"div>\r\n\t\t\t\t\t\t\t<label for=\"name\">\r\n");

WriteLiteral("\t\t\t\t\t\t\t\t");

      
#line 73 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
Write(l("AttributeDefinition'Name'Member"));

#line default
#line hidden
WriteLiteral("<em class=\"error\">*</em>\r\n\t\t\t\t\t\t\t</label>\r\n\t\t\t\t\t\t\t<label class=\"error\" gene" +
"rated=\"true\" for=\"name\">");

      
#line 75 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
Write(this.LocalizedValidationTextFor(x => x.Name));

#line default
#line hidden
WriteLiteral("</label>\r\n\t\t\t\t\t\t\t<input id=\"name\" type=\"text\"");

WriteAttribute("name", Tuple.Create(" name=\"", 2851), Tuple.Create("\"", 2879)
, Tuple.Create(Tuple.Create("", 2858), Tuple.Create<System.Object, System.Int32>(this.NameFor(x => x.Name)
, 2858), false)
);

WriteAttribute("value", Tuple.Create(" value=\"", 2880), Tuple.Create("\"", 2901)
, Tuple.Create(Tuple.Create("", 2888), Tuple.Create<System.Object, System.Int32>(Model.Name
, 2888), false)
);

WriteLiteral(">\r\n\t\t\t\t\t\t</div>\r\n\t\t\t\t\t\t<div>\r\n\t\t\t\t\t\t\t<label for=\"nickname\">\r\n");

WriteLiteral("\t\t\t\t\t\t\t\t");

      
#line 79 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
Write(l("AttributeDefinition'Nickname'Member"));

#line default
#line hidden
WriteLiteral("<em class=\"error\">*</em>\r\n\t\t\t\t\t\t\t</label>\r\n\t\t\t\t\t\t\t<label class=\"error\" gene" +
"rated=\"true\" for=\"nickname\">");

      
#line 81 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
Write(this.LocalizedValidationTextFor(x => x.Nickname));

#line default
#line hidden
WriteLiteral("</label>\r\n\t\t\t\t\t\t\t<input id=\"nickname\" type=\"text\"");

WriteAttribute("name", Tuple.Create(" name=\"", 3210), Tuple.Create("\"", 3242)
, Tuple.Create(Tuple.Create("", 3217), Tuple.Create<System.Object, System.Int32>(this.NameFor(m => m.Nickname)
, 3217), false)
);


WriteAttribute("value", Tuple.Create(" value=\"", 3243), Tuple.Create("\"", 3268)
, Tuple.Create(Tuple.Create("", 3251), Tuple.Create<System.Object, System.Int32>(Model.Nickname
, 3251), false)
);

WriteLiteral(">\r\n\t\t\t\t\t\t</div>\r\n\t\t\t\t\t\t<div>\r\n\t\t\t\t\t\t\t<label for=\"phone_number\">");

      
#line 85 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
                                Write(l("AttributeDefinition'Phone'Member"));

#line default
#line hidden
WriteLiteral("</label>\r\n\t\t\t\t\t\t\t<label class=\"error\" generated=\"true\" for=\"phone_number\">");

      
#line 86 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
Write(this.LocalizedValidationTextFor(m => m.PhoneNumber));

#line default
#line hidden
WriteLiteral("</label>\r\n\t\t\t\t\t\t\t<input id=\"phone_number\" type=\"text\"");

WriteAttribute("name", Tuple.Create(" name=\"", 3546), Tuple.Create("\"", 3581)
, Tuple.Create(Tuple.Create("", 3553), Tuple.Create<System.Object, System.Int32>(this.NameFor(m => m.PhoneNumber)
, 3553), false)
);

WriteAttribute("value", Tuple.Create(" value=\"", 3582), Tuple.Create("\"", 3610)
, Tuple.Create(Tuple.Create("", 3590), Tuple.Create<System.Object, System.Int32>(Model.PhoneNumber
, 3590), false)
);

WriteLiteral(">\r\n\t\t\t\t\t\t</div>\r\n\t\t\t\t\t\t<div class=\"avatar-form\">\r\n\t\t\t\t\t\t\t<label for=\"av" +
"atar\">");

      
#line 89 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
                           Write(l("AttributeDefinition'Avatar'Member"));

#line default
#line hidden
WriteLiteral("</label>\r\n\t\t\t\t\t\t\t<label class=\"error\" generated=\"true\" for=\"avatar\">");

      
#line 90 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
Write(this.LocalizedValidationTextFor(m => m.Avatar));

#line default
#line hidden
WriteLiteral("</label>\r\n\t\t\t\t\t\t\t<input id=\"avatar\" type=\"file\"");

WriteAttribute("name", Tuple.Create(" name=\"", 3892), Tuple.Create("\"", 3922)
, Tuple.Create(Tuple.Create("", 3899), Tuple.Create<System.Object, System.Int32>(this.NameFor(m => m.Avatar)
, 3899), false)
);

WriteLiteral(">\r\n\t\t\t\t\t\t</div>\r\n\t\t\t\t\t</div>\r\n\t\t\t\t</div>\r\n\t\t\t\t<div class=\"landing-pa" +
"ge-actions\">\r\n\t\t\t\t\t<div class=\"landing-page-buttons\">\r\n\t\t\t\t\t\t<button id=\"subm" +
"it\" class=\"confirm-btn\" type=\"submit\">");

      
#line 97 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
                                          Write(l("Button'Submit"));

#line default
#line hidden
WriteLiteral("</button>\r\n\t\t\t\t\t</div>\r\n\t\t\t\t</div>\r\n\t\t\t</form>\r\n\t\t</div>\r\n\t</div>\r\n\t" +
"</div>\r\n</div>\r\n</div>\r\n\t<div class=\"landing-page-promo\">\r\n\t\t\t\t<a");

WriteAttribute("href", Tuple.Create(" href=\"", 4260), Tuple.Create("\"", 4341)
, Tuple.Create(Tuple.Create("", 4267), Tuple.Create<System.Object, System.Int32>(utm_url("https://promo.example/Integrations", "completebasicinvitation")
, 4267), false)
);

WriteLiteral(" target=\"_blank\" class=\"promo-item integration\">\r\n\t\t\t\t\t<h2 class=\"os-item-title" +
"\">\r\n");

WriteLiteral("\t\t\t\t\t\t");

      
#line 114 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
                   Write(l("LandingPage'CompleteInvitation'Integrations'Title"));

#line default
#line hidden
WriteLiteral("\r\n\t\t\t\t\t</h2>\r\n\t\t\t\t\t<span class=\"os-item-desc\">");

      
#line 116 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
                           Write(l("LandingPage'CompleteInvitation'Integrations'Description"));

#line default
#line hidden
WriteLiteral("</span>\r\n\t\t\t\t\t<span class=\"os-item-prompt\">");

      
#line 117 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
                         Write(l("LandingPage'CompleteInvitation'Integrations'Link"));

#line default
#line hidden
WriteLiteral("</span>\r\n\r\n\t\t\t\t</a>\r\n\t\t\t</div>\r\n\r\n\r\n");

DefineSection("foot", () => {

WriteLiteral("\r\n\r\n<script type=\"text/javascript\">\r\n\t\t$(function () {\r\n\t\t\t$(\'#avatar\').change(fu" +
"nction (event) {\r\n\t\t\t$(this).valid();\r\n\t\t});\r\n\t\t$.validator.addMethod(\'filesize" +
"\', function (value, element, maxSize) {\r\n\t\t\tif (element.files && element.files.length" +
") {\r\n\t\t\treturn (element.files[0].size <= maxSize);\r\n\t\t}\r\n\t\t\treturn true;\r\n\t\t" +
"}, \"");

      
#line 132 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
Write(l("Message'Avatar'GeneralError"));

#line default
#line hidden
WriteLiteral("\");\r\n\t\tvar $inviteMembersForm = $(\'#complete_invitation\')\r\n\t\t$inviteMembersForm" +
".validate(\r\n\t\t\t{\r\n\t\t\t\trules: {\r\n");

WriteLiteral("\t\t\t\t\t");

      
#line 137 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
             Write(this.NameFor(m =>m.Name));

#line default
#line hidden
WriteLiteral(": { required: true },\r\n");

WriteLiteral("\t\t\t\t\t");

      
#line 138 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
             Write(this.NameFor(m => m.Nickname));

#line default
#line hidden
WriteLiteral(": { required: true },\r\n");

WriteLiteral("\t\t\t\t\t");

      
#line 139 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
             Write(this.NameFor(m => m.Username));

#line default
#line hidden
WriteLiteral(": { required: true },\r\n");

WriteLiteral("\t\t\t\t\t");

      
#line 140 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
             Write(this.NameFor(m => m.Password));

#line default
#line hidden
WriteLiteral(": { required: true },\r\n");

WriteLiteral("\t\t\t\t\t");

      
#line 141 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
             Write(this.NameFor(m => m.ConfirmPassword));

#line default
#line hidden
WriteLiteral(": {\r\n\t\t\t\t\t\tequalTo: \"#password\"\r\n\t\t\t\t\t},\r\n");

WriteLiteral("\t\t\t\t\t");

      
#line 144 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
             Write(this.NameFor(m => m.Avatar));

#line default
#line hidden
WriteLiteral(": {\r\n\t\t\t\t\t\trequired: false,\r\n\t\t\t\t\t\tfilesize: ");

      
#line 146 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
            Write(maxUploadBytes);

#line default
#line hidden
WriteLiteral("\r\n\t\t\t\t\t}\r\n\t\t\t\t},\r\n\t\t\t\tmessages: {\r\n");

WriteLiteral("\t\t\t\t\t");

      
#line 149 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
             Write(this.NameFor(m => m.Name));

#line default
#line hidden
WriteLiteral(": { required: \"");

      
#line 149 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
                                                             Write(l("InviteMember'Name'Required"));

#line default
#line hidden
WriteLiteral("\" },\r\n");

WriteLiteral("\t\t\t\t\t");

      
#line 150 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
             Write(this.NameFor(m => m.Nickname));

#line default
#line hidden
WriteLiteral(": { required: \"");

      
#line 150 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
                                                                 Write(l("InviteMember'Nickname'Required"));

#line default
#line hidden
WriteLiteral("\"},\r\n");

WriteLiteral("\t\t\t\t\t");

      
#line 151 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
             Write(this.NameFor(m => m.Username));

#line default
#line hidden
WriteLiteral(": { required: \"");

      
#line 151 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
                                                                 Write(l("InviteMember'Username'Required"));

#line default
#line hidden
WriteLiteral("\"},\r\n");

WriteLiteral("\t\t\t\t\t");

      
#line 152 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
             Write(this.NameFor(m => m.Password));

#line default
#line hidden
WriteLiteral(": { required: \"");

      
#line 152 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
                                                                 Write(l("InviteMember'Password'Required"));

#line default
#line hidden
WriteLiteral("\"},\r\n");

WriteLiteral("\t\t\t\t\t");

      
#line 153 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
             Write(this.NameFor(m => m.ConfirmPassword));

#line default
#line hidden
WriteLiteral(": { equalTo: \"");

      
#line 153 "..\..\Views\InviteMembers\completeBasicInvitation.cshtml"
                                                                          Write(l("Violation'PasswordReset'PasswordMatch"));

#line default
#line hidden
WriteLiteral("\"}\r\n\t\t\t\t}\r\n\t\t});\r\n\t})\r\n</script>\r\n\r\n");

});

        }
    }
}
#pragma warning restore 1591
