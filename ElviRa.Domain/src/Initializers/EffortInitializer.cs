/*
 * Stamps a new actual with today's date from the meta model's local clock and with the logged-in
 * member, for any context or none. It then returns false. The context appears only in the
 * DataException message when something fails.
 */
using System;
using ElviRa.Contract;
using ElviRa.Meta;

namespace ElviRa.Domain.Initializers
{
  public class EffortInitializer : IAssetInitializer
  {

    #region IAssetInitializer Members

    public bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta)
    {
      try
      {
        IAttributeDefinition actualDateAtt = meta.GetAttributeDefinition("Actual.Date");
        IAttributeDefinition actualMemberAtt = meta.GetAttributeDefinition("Actual.Member");
        asset.SetAttributeValue(actualDateAtt, meta.LocalNow.Date);
        asset.SetAttributeValue(actualMemberAtt, svc.LoggedIn);
        return false;
      }
      catch (Exception ex)
      {
        throw new DataException("Cannot initialize Actual for context " + context, ex);
      }
    }

    public bool InitializeNewAssetFromContextList (Asset asset, OidCollection contextList, IServices svc, IMetaModel meta) {
      return false;
    }

    #endregion
  }
}
