/*
 * Manages application assets. Lists are read through the mapping builder with a filter, the
 * not-closed restriction and an ordering. New assets are created and saved through the services
 * object. Revoke and promote run named meta-model operations instead of editing attributes. Every
 * string token is turned into an Oid with Oid.FromToken against the meta model before the services
 * calls.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Retrieval;
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices {
    public class ApplicationService : IApplicationService
    {
        private readonly IMappingBuilder _query;
        private readonly IMetaModel _meta;
        private readonly IServices _services;

        public ApplicationService(IMappingBuilder query, IMetaModel meta, IServices services)
        {
            _query = query;
            _meta = meta;
            _services = services;
        }

        /// <summary>
        /// True only when the asset's type equals the type the meta model returns for
        /// "Application".
        /// </summary>
        public bool IsApplicationAsset(Asset asset)
        {
            return asset.AssetType.Equals(_meta.GetAssetType("Application"));
        }

        public IEnumerable<PublicApplication> GetPublicApplications()
        {
            // Returns only not-closed applications flagged public, sorted by name from A to Z.
            return _query.For<PublicApplication>()
                .Where("IsPublic", true)
                .WhereNotClosed()
                .OrderBy("Name", Order.Ascending)
                .Retrieve();
        }

        public IList<Application> GetApplicationsByOwner(string oidToken)
        {
            // Filters on the raw owner token, drops closed applications and puts the highest ID
            // first.
            return _query.For<Application>()
                .Where("Owner", oidToken)
                .WhereNotClosed()
                .OrderBy("ID", Order.Descending)
                .Retrieve();
        }

        public string CreateApplication(string name, string description, string ownerOidToken, bool isPublic)
        {
            // The owner oid is passed to GetNewAsset, and the Owner attribute below stores the
            // token string itself, not an Oid.
            var application = _services.GetNewAsset(_meta.GetAssetType("Application"),
                Oid.FromToken(ownerOidToken, _meta));

            application.SetAttributeValue("Name", name);
            application.SetAttributeValue("Description", description);
            application.SetAttributeValue("Owner", ownerOidToken);
            application.SetAttributeValue("IsPublic", isPublic);

            // Returns the saved oid's token with its moment removed, so a later GetApplication
            // lookup by ID can use it.
            return _services.Save(application).Momentless.Token;
        }

        public void RevokeApplication(string oidToken)
        {
            var operation = _meta.GetOperation("Application.Revoke");
            _services.Execute(operation, Oid.FromToken(oidToken, _meta));
        }

        public void PromoteApplication(string oidToken)
        {
            var operation = _meta.GetOperation("Application.Promote");
            _services.Execute(operation, Oid.FromToken(oidToken, _meta));
        }

        public ElviRa.Web.Models.Application GetApplication(string oidToken)
        {
            // Matches the ID against the token and returns null when no application matches.
            return _query.For<Application>().Where("ID", oidToken).Retrieve().FirstOrDefault();
        }
    }
}
