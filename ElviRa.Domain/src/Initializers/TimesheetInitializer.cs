/*
 * Sets the Member of a new timesheet: the context when it is a Member oid, otherwise the logged-in
 * member. Failures are rethrown as a DataException wrapping the cause, and initialization from a
 * context list always returns false.
 */
using System;
using ElviRa.Meta;
using static ElviRa.Services;

namespace ElviRa.Domain.Initializers
{
    public class TimesheetInitializer : IAssetInitializer
    {
        public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta)
        {
            try
            {
                IAssetType memberType = meta.GetAssetType("Member");

                // The null checks run first, so a missing context never reaches AssetType and
                // falls back to the logged-in member.
                bool isMember = context != null && !context.IsNull && context.AssetType.Is(memberType);

                if (isMember)
                {
                    asset.SetAttributeValue("Member", context);
                    return true;
                }

                asset.SetAttributeValue("Member", svc.LoggedIn);
                return true;;
            }
            catch (Exception ex)
            {
                throw new DataException ("Cannot initialize Timesheet.", ex);
            }
        }

        public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta)
        {
            return false;
        }
    }
}
