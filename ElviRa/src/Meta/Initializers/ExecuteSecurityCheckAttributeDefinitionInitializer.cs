/*
 * Applies the attribute-definition defaults through its synthetic base, then sets the attribute
 * type to Boolean; any failure, including one from the base, is rethrown as DataException naming
 * the context.
 */
namespace ElviRa.Meta.Initializers
{
	using System;
	
	public class ExecuteSecurityCheckAttributeDefinitionInitializer : BaseSyntheticAttributeDefinitionInitializer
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
        throw new DataException("Cannot initialize ExecuteSecurityCheckAttributeDefinition for context " + context, e);
      }
    }
  }
}
