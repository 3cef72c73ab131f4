/*
 * Fetches the links that belong to one asset, matched on the Asset attribute by its oid token,
 * through a mapping query built fresh from the injected builder on every call.
 */
namespace ElviRa.Web.Models {
    using System.Collections.Generic;
    using Retrieval;
    using ElviRa.Web.DomainServices;

    public class LinkService : ILinkService {
        private readonly IMappingBuilder _query;

        public LinkService(IMappingBuilder query) {
            _query = query;
        }

        /// <summary>
        /// Includes deleted links, then drops dead ones.
        /// </summary>
        public IList<Link> GetLinks(string oidToken) {
            var mapping = _query.For<Link>().Where("Asset", oidToken).ConsiderDeleted().WhereNotDead();

            return mapping.Retrieve();
        }
    }
}
