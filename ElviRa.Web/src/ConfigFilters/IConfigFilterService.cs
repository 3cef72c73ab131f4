/*
 * Manages configuration filters for each panel. Using query settings, it applies filters to an
 * IQuery2, builds a token for them, or lists renderer configurations. It also writes, reads,
 * overwrites and clears stored filters, addressing each by panel id and profile path, and can
 * clear every config filter of one member id.
 */
using System.Collections.Generic;
using ElviRa.Web.Filters;
using ElviRa.Web.Settings;
using ElviRa.Web.Util.Filters;

namespace ElviRa.Web.ConfigFilters;

public interface IConfigFilterService
{
    void Apply(string panelId, IQuerySettings querySettings, IQuery2 query);
    string GenerateToken(string panelId, IQuerySettings querySettings, IQuery2 query);
    IEnumerable<IClientRendererConfiguration> GetConfigFilters(string panelId, IQuerySettings querySettings);
    /// <summary>
    /// Takes the value as an object array together with a FilterOperation, not as a single value.
    /// </summary>
    void UpdateConfigFilter(string panelId, string profilePath, string attributeToken, object[] value, FilterOperation operation);
    void ClearConfigFilter(string panelId, string profilePath, string attributeToken);
    void ClearAllConfigFilters(string panelId, string profilePath);
    void OverwriteStoredFilters(string panelId, string profilePath, IEnumerable<StoredFilter> storedFilters);
    List<StoredFilter> GetStoredFilters(string panelId, string profilePath);
    void ClearUsersConfigFilters(int memberId);
    /// <summary>
    /// Takes a query profile path here, where the stored-filter methods take a profile path.
    /// </summary>
    FilterInitialValuesProvider ProvideInitialValues(string panelId, string queryProfilePath);
}
