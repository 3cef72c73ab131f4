/*
 * Emails each member invited to a space, provided email is enabled. The space and the inviter are
 * loaded by token through the mapping builder. The invited members are fetched in a single query
 * on their IDs. For each remaining recipient a SpaceInvite is built and given to the space
 * formatter, and the resulting message is sent through the SMTP gateway.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Eventing;
using ElviRa.Retrieval;
using ElviRa.Web.Util;

namespace ElviRa.Web.Eventing
{
    public class InvitedToSpaceEmailGenerator
    {
        private readonly SmtpConfiguration _config;
        private readonly ISmtpGateway _gateway;
        private readonly IMappingBuilder _mapping;
        private readonly ISpaceMessageFormatter _formatter;
        private readonly IWebApplicationConfiguration _ctx;
        private readonly IExpressionMvcRouteResolver _routes;

        public InvitedToSpaceEmailGenerator(SmtpConfiguration config, ISmtpGateway gateway, IMappingBuilder mapping, ISpaceMessageFormatter formatter, IWebApplicationConfiguration ctx, IExpressionMvcRouteResolver routes)
        {
            _config = config;
            _gateway = gateway;
            _mapping = mapping;
            _formatter = formatter;
            _ctx = ctx;
            _routes = routes;
        }

        public void OnMemberInvitedToSpace(InvitedToSpaceEventArgs args)
        {
            if (!_config.IsEmailEnabled) return;

            var space = _mapping.For<Space>().Retrieve(args.Space.Token);
            var inviter = _mapping.For<SpaceMember>().Retrieve(args.Inviter.Token);

            var spaceMemberQuery = _mapping.For<SpaceMember>().Where("ID", args.Invited.ToArray());

            IList<SpaceMember> invited = spaceMemberQuery.Retrieve();

            foreach (var invitedMember in invited)
            {
                // The inviter gets no message even when listed among the invited, and neither does
                // any member whose SendConversationEmails flag is false.
                if (args.Inviter.Token == invitedMember.OidToken) continue;
                if (!invitedMember.SendConversationEmails) continue;

                // The link joins the server base URL, the expression base route and the space
                // token as the id query parameter, for example base + route + "?id=" + token.
                _gateway.Send(_formatter.CreateMemberInvitedToSpaceMessage(new SpaceInvite
                {
                    Space = space,
                    InvitedMember = invitedMember,
                    Inviter = inviter,
                    AgentEmail = _config.AgentEmail(),
                    SpaceUrl = _ctx.ServerBaseUrl + _routes.ExpressionBaseUrl + "?id=" + space.OidToken,
                }));
            }
        }
    }
}
