/*
 * Returns the Oid token of the member behind the current security ticket, built from the meta
 * model's "Member" asset type and the ticket's MemberID.
 */
using ElviRa.Meta;
using ElviRa.Security;

namespace ElviRa.Web.Webhook
{
    public class InstigatorService : IReadInstigatorFromTicket
    {
        private readonly ISecurity _security;
        private readonly IAuthenticator _authenticator;
        private readonly IMetaModel _metaModel;

        public InstigatorService(ISecurity security, IAuthenticator authenticator, IMetaModel metaModel)
        {
            _security = security;
            _authenticator = authenticator;
            _metaModel = metaModel;
        }

        public string GetInstigator()
        {
            // The ticket is validated before its MemberID is read.
            _authenticator.Validate(_security.Ticket);
            return new Oid(_metaModel.GetAssetType("Member"), _security.Ticket.MemberID).Token;
        }
    }
}
