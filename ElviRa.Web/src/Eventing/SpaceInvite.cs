/*
 * Holds the data shapes for a space invitation email and the formatter that renders it. Space and
 * SpaceMember map asset attributes through their annotations, and SpaceInvite bundles everything
 * the formatter reads. SpaceMessageFormatter resolves localized subject and body strings and fills
 * in the $[Inviter] and $[Space] placeholders. It then builds a message with a plain-text body and
 * an HTML alternate view taken from a template that is processed once and cached.
 */
using System;
using System.Linq;
using ElviRa.Eventing;
using ElviRa.Web.Persistence;
using ElviRa.Retrieval;
using static ElviRa.Services;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Util;

namespace ElviRa.Web.Eventing
{
    [AssetType("ExpressionSpace")]
    public class Space : DTO
    {
        [AttributeDefinition("Name")]
        public string Name { get; set; }
    }

    [AssetType("Member")]
    public class SpaceMember : DTO
    {
        [AttributeDefinition("Name")]
        public string Name { get; set; }

        [AttributeDefinition("Email")]
        public string Email { get; set; }

        [AttributeDefinition("SendConversationEmails")]
        public bool SendConversationEmails { get; set; }
    }

    public class SpaceInvite
    {
        public Space Space { get; set; }
        public SpaceMember InvitedMember { get; set; }
        public SpaceMember Inviter { get; set; }
        public EmailAddress AgentEmail { get; set; }
        public string SpaceUrl { get; set; }
    }

    public class SpaceMessageFormatter : ISpaceMessageFormatter
    {
        private readonly ILocalizer _loc;
        private readonly IHtmlTemplateProcessor _processor;
        private ProcessedHtmlTemplate _template;

        public SpaceMessageFormatter(ILocalizer loc, IHtmlTemplateProcessor processor)
        {
            _loc = loc;
            _processor = processor;
        }

        /// <summary>
        /// The template file is processed on first use, and that result is reused for every later
        /// message from this formatter instance.
        /// </summary>
        private ProcessedHtmlTemplate HtmlBodyTemplate => _template ?? (_template = _processor.ProcessTemplate("SpaceMemberInvited.htm"));

        public EmailMessage CreateMemberInvitedToSpaceMessage(SpaceInvite spaceInvite)
        {
            var subject = GetEmailSubject(spaceInvite);
            return CreateEmailMessage(subject, spaceInvite);
        }
        
        private string GetEmailSubject(SpaceInvite spaceInvite)
        {
            return _loc.Resolve("Space'Member'Invited'Subject")
                .Replace("$[Inviter]", spaceInvite.Inviter.Name)
                .Replace("$[Space]", spaceInvite.Space.Name);
        }
        
        private EmailMessage CreateEmailMessage(string subject, SpaceInvite spaceInvite)
        {
            var plaintextBody = FormatPlaintextBody(spaceInvite);
            var htmlBody = FormatHtmlBody(spaceInvite);
            var to = new[] { new EmailAddress(spaceInvite.InvitedMember.Email) };

            // The agent email is passed for both of the first two address arguments, and the
            // invited member is the only recipient.
            var message = new EmailMessage(spaceInvite.AgentEmail, spaceInvite.AgentEmail, to, subject, plaintextBody);
            // Aggregate passes the view returned by each ContainingResource call into the next
            // one, so every template resource is attached to the HTML view. The method returns the
            // message itself.
            HtmlBodyTemplate.Resources
                .Aggregate(
                    message.WithAlternateView(htmlBody, "text/html"),
                    (view, resource) =>
                    {
                        // The cached template shares the same resource streams across messages, so
                        // each stream is rewound before it is attached again.
                        resource.Content.Seek(0, System.IO.SeekOrigin.Begin);
                        return view.ContainingResource(resource.Id, resource.Content, resource.ContentType);
                    });
            return message;
        }
        
        private string FormatPlaintextBody(SpaceInvite spaceInvite)
        {
            return _loc.Resolve("Space'Member'Invited'Body")
                .Replace("$[Inviter]", spaceInvite.Inviter.Name)
                .Replace("$[Space]", spaceInvite.Space.Name);
        }
        
        private string FormatHtmlBody(SpaceInvite spaceInvite)
        {
            // The plain-text body is HTML-encoded for $[Content] and the URL is attribute-encoded
            // for $[SpaceUrl], so markup characters in names come out as text.
            return HtmlBodyTemplate.ProcessedValue
                .Replace("$[Content]", System.Web.HttpUtility.HtmlEncode(FormatPlaintextBody(spaceInvite)))
                .Replace("$[SpaceUrl]", System.Web.HttpUtility.HtmlAttributeEncode(spaceInvite.SpaceUrl));
        }
    }
}
