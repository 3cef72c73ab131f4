/*
 * Applies the relation-definition defaults, then points the relation back at its own owning type.
 */
namespace ElviRa.Meta.Initializers
{
	using System;

	public class HierarchyRelationDefinitionInitializer : RelationDefinitionInitializer
	{
    public override bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta)
    {
      try
      {
        base.InitializeNewAsset(asset, context, svc, meta);

        // RelatedAssetType copies the Asset value the base chain has just set from an AssetType
        // context, so the base call must come first.
        asset.SetAttributeValue(meta.GetAttributeDefinition("RelationDefinition.RelatedAssetType"), 
                            asset.GetAttribute(meta.GetAttributeDefinition("RelationDefinition.Asset")).Value);
        
        return true;
      }
      catch (Exception e)
      {
        throw new DataException("Cannot initialize AssetNumberAttributeDefinition for context " + context, e);
      }
    }
  }
}
