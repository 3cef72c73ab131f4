/*
 * Abstract base for the relation-definition initializers. After the attribute-definition defaults
 * it sets the attribute type to AttributeType.Relation and clears all five value-filter attributes
 * to DB.Null. Subclasses call it first and then add their own settings on top.
 */
namespace ElviRa.Meta.Initializers
{
	using System;

	public abstract class RelationDefinitionInitializer : AttributeDefinitionInitializer
	{
    public override bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta)
    {
      try
      {
        // The base call writes the Asset link and the shared flags; the relation-specific values
        // below are written over those defaults.
        base.InitializeNewAsset(asset, context, svc, meta);
        IAssetType attrthingy = meta.GetAssetType("RelationDefinition");

        // These lookups go through the RelationDefinition type, whereas the base looks attributes
        // up on AttributeDefinition.
        IAttributeDefinition attributeType = attrthingy.GetAttributeDefinition("AttributeType");
        IAttributeDefinition validValuesFilter = attrthingy.GetAttributeDefinition("ValidValuesFilter");
        IAttributeDefinition newValidValuesFilter = attrthingy.GetAttributeDefinition("NewValidValuesFilter");
        IAttributeDefinition reverseValidValuesFilter = attrthingy.GetAttributeDefinition("ReverseValidValuesFilter");
        IAttributeDefinition reverseNewValidValuesFilter = attrthingy.GetAttributeDefinition("ReverseNewValidValuesFilter");
        IAttributeDefinition quickValuesFilter = attrthingy.GetAttributeDefinition("QuickValuesFilter");

        asset.SetAttributeValue(attributeType, AttributeType.Relation);
        // The forward, reverse and quick filters, including both new-valid-values variants, are
        // explicitly emptied with DB.Null instead of being left unset.
        asset.SetAttributeValue(validValuesFilter, DB.Null);
        asset.SetAttributeValue(newValidValuesFilter, DB.Null);
        asset.SetAttributeValue(reverseValidValuesFilter, DB.Null);
        asset.SetAttributeValue(reverseNewValidValuesFilter, DB.Null);
        asset.SetAttributeValue(quickValuesFilter, DB.Null);

        return true;
      }
      catch (Exception e)
      {
        // A DataException thrown by the base is wrapped once more here, so a failure can appear
        // with two layers of context.
        throw new DataException("Cannot initialize RelationDefinition for context " + context, e);
      }
    }
  }
}
