/*
 * Applies the relation-definition defaults, then turns IsAssetHistory off for the new many-to-many
 * definition; failures are rethrown as DataException.
 */
namespace ElviRa.Meta.Initializers
{
	using System;

	public class ManyToManyRelationDefinitionInitializer : RelationDefinitionInitializer
	{
    public override bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta)
    {
      try
      {
        base.InitializeNewAsset(asset, context, svc, meta);

        IAssetType attrthingy = meta.GetAssetType("ManyToManyRelationDefinition");

        IAttributeDefinition attr;

        // IsAssetHistory is looked up on the ManyToManyRelationDefinition type, not on
        // RelationDefinition.
        attr = attrthingy.GetAttributeDefinition("IsAssetHistory");
        asset.SetAttributeValue(attr, false);

        return true;
      }
      catch (Exception e)
      {
        throw new DataException("Cannot initialize MantToManyRelationDefinition for context " + context, e);
      }
    }
  }
}
