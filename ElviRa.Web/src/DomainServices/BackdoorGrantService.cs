/*
 * Reuses all GrantService logic unchanged, but is built from the backdoor mapping builder and
 * services types.
 */
using ElviRa.Meta;
using ElviRa.Retrieval;
using ElviRa.UnauthenticatedServices;

namespace ElviRa.Web.DomainServices {
    public class BackdoorGrantService : GrantService {
        public BackdoorGrantService(BackdoorMappingBuilder query, IMetaModel meta, BackdoorServices services) :
            base(query, meta, services) {
        }
    }
}//namespace
