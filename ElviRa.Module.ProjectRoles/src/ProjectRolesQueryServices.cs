/*
 * Wraps the asset repository's query builder for project role lookups. Projects are Scope assets
 * with their Name. Members are Member assets with Name, Email, DefaultRole and DefaultRole.Name,
 * the fields the controller reads. Both list queries take the same optional page, sort, filter and
 * inclusion, and they sort by "+ID" when no sort is given. Role names are looked up one role at a
 * time and then localized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.AssetRepository;
using ElviRa.Localization;

namespace ElviRa.Module.ProjectRoles
{
    public interface IProjectRolesQueryServices
    {
        IList<IAssetBase> QueryProjects(string where, object memberInclusion = null, Paging page = null, string sort = null);
        IList<IAssetBase> QueryMembers(string where, object scopeInclusion = null, Paging page = null, string sort = null);
        string QueryRoleName(string roleOidToken);
    }

    public class ProjectRolesQueryServices : IProjectRolesQueryServices
    {
        private IAssetRepository _assetRepository;
        private ILocalizerResolver _resolveLocalizations;

        public ProjectRolesQueryServices(IAssetRepository assetRepository, ILocalizerResolver resolveLocalizations)
        {
            // Both dependencies are required, and a null one throws at construction.
            if (assetRepository == null)
                throw new ArgumentNullException("assetRepository");

            if (resolveLocalizations == null)
                throw new ArgumentNullException("resolveLocalizations");

            _assetRepository = assetRepository;
            _resolveLocalizations = resolveLocalizations;
        }

        public IList<IAssetBase> QueryProjects(string where, object memberInclusion = null, Paging page = null, string sort = null)
        {
            var queryBuilder = _assetRepository
                .Query("Scope")
                .Select("Name");

            // Without a page, no paging is set on the query.
            if (page != null)
                queryBuilder.Page(page.Size, page.Start);

            // Only a null or empty sort falls back to "+ID"; a whitespace-only sort is passed as
            // given, unlike the filter below.
            if(!string.IsNullOrEmpty(sort))
                queryBuilder.Sort(sort);
            else
                queryBuilder.Sort("+ID");

            if (!string.IsNullOrWhiteSpace(where))
                queryBuilder.Filter(where);

            // The inclusion object is passed through unchanged; the by-member controller passes a
            // list of member tokens.
            if(memberInclusion != null)
                queryBuilder.Include("Members", memberInclusion);

            return queryBuilder.Retrieve();
        }

        public IList<IAssetBase> QueryMembers(string where, object scopeInclusion = null, Paging page = null, string sort = null)
        {
            var queryBuilder = _assetRepository
                .Query("Member")
                .Select("Name", "Email", "DefaultRole", "DefaultRole.Name");

            if (page != null)
                queryBuilder.Page(page.Size, page.Start);

            if (!string.IsNullOrEmpty(sort))
                queryBuilder.Sort(sort);
            else
                queryBuilder.Sort("+ID");

            if (!string.IsNullOrWhiteSpace(where))
                queryBuilder.Filter(where);

            if (scopeInclusion != null)
                queryBuilder.Include("Scopes", scopeInclusion);

            return queryBuilder.Retrieve();
        }

        public string QueryRoleName(string roleOidToken)
        {
            // Queries the asset by its token and reads Name from the first result. First throws
            // InvalidOperationException when nothing comes back, and the controller makes one such
            // query per role it lists.
            var roleName = _assetRepository.Query(roleOidToken).Select("Name").Retrieve().First()["Name"].ToString();

            return _resolveLocalizations.Resolve(roleName);
        }
    }
}
