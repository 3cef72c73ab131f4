/*
 * Sets the attribute-definition defaults and then the Boolean attribute type; unlike the execute
 * variant it derives directly from AttributeDefinitionInitializer, and failures become
 * DataException.
 */
namespace ElviRa.Meta.Initializers
{
	using System;

	public class UpdateSecurityCheckAttributeDefinitionInitializer : AttributeDefinitionInitializer
	{
    public override bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta)
    {
      try
      {
        base.InitializeNewAsset(asset, context, svc, meta);

        asset.SetAttributeValue(meta.GetAttributeDefinition("AttributeDefinition.AttributeType"), "Boolean");

        return true;
      }
      catch (Exception e)
      {
        throw new DataException("Cannot initialize UpdateSecurityCheckAttributeDefinition for context " + context, e);
      }
    }
  }
}
