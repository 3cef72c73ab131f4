/*
 * Decides whether the current user may add assets secured by a given type, judged against the
 * context manager's default scope. CanAdd(IAssetType) passes that scope and the type's
 * view-permission flag to the private overload, which checks update privileges first and then
 * scope rights.
 */
using ElviRa.Web.Config;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Controllers
{
    public class CanAddToAsset 
    {
        private readonly IContextManager _contextManager;
        private readonly IDatabase _database;

        public CanAddToAsset(IContextManager contextManager, IDatabase database)
        {
            _contextManager = contextManager;
            _database = database;
        }

        public bool CanAdd(IAssetType secureByAssetType)
        {
            return CanAdd(secureByAssetType, _contextManager.DefaultScope, secureByAssetType.UseViewPermissionsForUpdate);
        }

        private bool CanAdd(IAssetType securedByType, Oid scopeOid, bool checkViewPermissions)
        {
            // Update privileges are checked only when the type does not use view permissions for
            // update.
            if (!checkViewPermissions && !Global.Services.CurrentPrivileges.HasAll(securedByType.UpdatePrivileges))
            {
                return false;
            }

            var scopedAssetTypeActualRights = securedByType.ActualUpdateRights;
            // With no actual update rights there is nothing scoped to check, so even a null scope
            // passes.
            if (scopedAssetTypeActualRights.Count == 0)
            {
                return true;
            }
            if (scopeOid.IsNull)
            {
                return false;
            }

            // The scope's effective rights must include every one of the type's actual update
            // rights.
            var effectiveRights = Global.Services.GetEffectiveRights(scopeOid);
            return effectiveRights.HasAll(scopedAssetTypeActualRights);
        }
    }
}
