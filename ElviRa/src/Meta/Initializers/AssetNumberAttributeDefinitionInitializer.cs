/*
 * Applies the attribute-definition defaults, then names the new definition Number and gives it
 * attribute type Text.
 */
namespace ElviRa.Meta.Initializers
{
	using System;

	public class AssetNumberAttributeDefinitionInitializer : AttributeDefinitionInitializer
	{
    public override bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta)
    {
      try
      {
        // The base writes the shared flags first; a DataException it throws is caught below and
        // wrapped once more.
        base.InitializeNewAsset(asset, context, svc, meta);

        asset.SetAttributeValue(meta.GetAttributeDefinition("AttributeDefinition.Name"), "Number");
        asset.SetAttributeValue(meta.GetAttributeDefinition("AttributeDefinition.AttributeType"), "Text");

        return true;
      }
      catch (Exception e)
      {
        throw new DataException("Cannot initialize AssetNumberAttributeDefinition for context " + context, e);
      }
    }
  }
}
