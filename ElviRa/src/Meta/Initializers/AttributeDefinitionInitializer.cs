/*
 * Shared starting point for the attribute-definition initializers. It links the new definition to
 * its owning asset type when the context is an AssetType asset, then sets the definition to
 * custom, not required, not read-only, not basic and not native. Subclasses call it first and
 * overwrite type-specific values afterwards. Creation from a context list returns false.
 */
namespace ElviRa.Meta.Initializers
{
	using System;
	
	public abstract class AttributeDefinitionInitializer : IAssetInitializer
	{
    public bool InitializeNewAssetFromContextList(Asset asset, OidCollection contextList, IServices svc, IMetaModel meta)
    {
      return false;
    }

    public virtual bool InitializeNewAsset(Asset asset, Oid context, IServices svc, IMetaModel meta)
    {
      try
      {
        IAssetType attrthingy = meta.GetAssetType("AttributeDefinition");

        // Null, null-valued or non-AssetType contexts leave Asset unset instead of failing.
        if (context != null && !context.IsNull && context.AssetType.Is(meta.GetAssetType("AssetType")))
        {
          asset.SetAttributeValue(attrthingy.GetAttributeDefinition("Asset"), context);
        }
        IAttributeDefinition isBasic = attrthingy.GetAttributeDefinition("IsBasic");
        IAttributeDefinition isRequired = attrthingy.GetAttributeDefinition("IsRequired");
        IAttributeDefinition isCustom = attrthingy.GetAttributeDefinition("IsCustom");
        IAttributeDefinition isReadOnly = attrthingy.GetAttributeDefinition("IsReadOnly");
        IAttributeDefinition nativeValue = attrthingy.GetAttributeDefinition("NativeValue");
        
        asset.SetAttributeValue(isBasic, false);
        asset.SetAttributeValue(isRequired, false);
        asset.SetAttributeValue(isCustom, true);
        asset.SetAttributeValue(isReadOnly, false);
        // MultivalueAttributeDefinitionInitializer turns NativeValue back to true after calling
        // this method.
        asset.SetAttributeValue(nativeValue, false);

        return true;
      }
      catch (Exception e)
      {
        // Any exception from the lookups or setters is rethrown as DataException naming the
        // context, with the original as inner exception.
        throw new DataException("Cannot initialize AttributeDefinition for context " + context, e);
      }
    }
  }
}
