/*
 * Applies the attribute-definition defaults and then overrides two of them, producing a Text
 * attribute with NativeValue true.
 */
namespace ElviRa.Meta.Initializers
{
	using System;

	public class MultivalueAttributeDefinitionInitializer : AttributeDefinitionInitializer
	{
    public override bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta)
    {
      try
      {
        base.InitializeNewAsset(asset, context, svc, meta);
        IAssetType attrthingy = meta.GetAssetType("AttributeDefinition");

        IAttributeDefinition nativeValue = attrthingy.GetAttributeDefinition("NativeValue");
        IAttributeDefinition attributeType = attrthingy.GetAttributeDefinition("AttributeType");

        // The base sets NativeValue to false, so this true value holds only because it is written
        // after the base call.
        asset.SetAttributeValue(nativeValue, true);
        asset.SetAttributeValue(attributeType, "Text");
        return true;
      }
      catch (Exception e)
      {
        throw new DataException("Cannot initialize MultivalueAttributeDefinition for context " + context, e);
      }
    }
  }
}
