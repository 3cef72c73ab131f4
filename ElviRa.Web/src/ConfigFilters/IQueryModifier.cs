/*
 * A strategy for one filter: CanApply tells whether it handles a StoredFilter; for one it handles,
 * it modifies an IQuery2, generates a token, or provides initial values.
 */
using ElviRa.Web.Util.Filters;

namespace ElviRa.Web.ConfigFilters;

public interface IQueryModifier
{
    void ModifyQuery(StoredFilter filter, IQuery2 query);
    string GenerateToken(StoredFilter filter, IQuery2 query);
    bool CanApply(StoredFilter filter);
    FilterInitialValuesProvider ProvideInitialValues(StoredFilter filter);
}
