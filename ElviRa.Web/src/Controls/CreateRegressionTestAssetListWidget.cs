/*
 * Replaces the posted operation with one action: for each valid oid, a new RegressionTest asset is
 * created with that oid as its context and saved. Failures are logged per oid, and the window
 * closes with an opener refresh regardless.
 */
using System;

namespace ElviRa.Web.Controls
{
    public class CreateRegressionTestAssetListWidget : AssetListDetailWidget
    {
        public override void RaisePostBackEvent(string eventArgument)
        {
            IAssetType rts = Services.Meta.GetAssetType("RegressionTest");
            foreach (Oid oid in ValidOids)
            {
                try
                {
                    Asset rt = Services.GetNewAsset(rts, oid);
                    Services.Save(rt);
                }
                catch (Exception ex)
                {
                    BasePage.LogError(oid, ex.Message);
                }
            }

            BasePage.CloseWindow(true);
        }        
    }
}
