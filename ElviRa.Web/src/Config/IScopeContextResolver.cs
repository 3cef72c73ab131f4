/*
 * Queries the assets in a scope context, either from an explicit primary scope, program, schedule,
 * team room and closed-project flag, or from a Perspective.
 */
using ElviRa.Web.Models;

namespace ElviRa.Web.Config;

public interface IScopeContextResolver
{
    AssetList QueryScopeContextAssets(Oid primaryScope, Oid program, Oid selectedSchedule, Oid teamRoom, bool showClosedProjects, bool isSingleLevel);
    AssetList QueryScopeContextAssets(Perspective perspective, bool isSingleLevel);
}
