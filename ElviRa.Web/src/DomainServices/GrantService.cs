/*
 * Manages grant assets, each tied to an application and an owner, through the same query-builder,
 * meta-model and services pattern used for applications. Grants are listed per owner or looked up
 * by oid or by their Token value. They are created and saved with the application and owner stored
 * as Oid values, and revoked through a named meta-model operation.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Retrieval;
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices {
    public class GrantService : IGrantService
    {
        private readonly IMappingBuilder _query;
        private readonly IMetaModel _meta;
        private readonly IServices _services;

        public GrantService(IMappingBuilder query, IMetaModel meta, IServices services)
        {
            _query = query;
            _meta = meta;
            _services = services;
        }

        public IList<Grant> GetGrantsByOwner(string oidToken)
        {
            // Not-closed grants of one owner, highest ID first.
            return _query.For<Grant>()
                .Where("Owner", oidToken)
                .WhereNotClosed()
                .OrderBy("ID", Order.Descending)
                .Retrieve();
        }

        /// <summary>
        /// Both the Application and Owner attributes are set as Oid values parsed from their
        /// tokens, and the type argument goes into Category. Returns the momentless token of the
        /// saved grant.
        /// </summary>
        public string CreateGrant(string applicationOidToken, string type, string token, string ownerOidToken) {
            var grant = _services.GetNewAsset(_meta.GetAssetType("Grant"),
                Oid.FromToken(ownerOidToken, _meta));
            grant.SetAttributeValue("Application", Oid.FromToken(applicationOidToken, _meta));
			grant.SetAttributeValue("Owner", Oid.FromToken(ownerOidToken, _meta));
            grant.SetAttributeValue("Category", type);
            grant.SetAttributeValue("Token", token);
                        
            return _services.Save(grant).Momentless.Token;
        }

        public void RevokeGrant(string oidToken)
        {
            var operation = _meta.GetOperation("Grant.Revoke");
            _services.Execute(operation, Oid.FromToken(oidToken, _meta));
        }

		public Grant GetGrant(string oidToken)
		{
			// Looks the grant up by its oid token directly, unlike GetGrantByToken, which matches
			// the Token attribute value.
			return _query.For<Grant>().Retrieve(oidToken);
		}

        public Grant GetGrantByToken(string token) {
            // Returns the first grant whose Token attribute equals the value, or null if none
            // does.
            return _query.For<Grant>().Where("Token", token).Retrieve().FirstOrDefault();
        }
    }
}
