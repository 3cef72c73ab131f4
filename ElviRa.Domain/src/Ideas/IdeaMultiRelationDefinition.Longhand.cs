/*
 * Defines a relation attribute definition that always reports itself as multivalued. Its
 * constructor passes every argument unchanged to the relation base class, so IsMultivalue is the
 * only behaviour it adds.
 */
using ElviRa.Meta;



namespace ElviRa.Domain.Ideas

{

  public class IdeaMultiRelationDefinition : IdeaRelationAttributeDefinition

  {

    public IdeaMultiRelationDefinition(IdeaMetaModel metaModel, IdeaAssetType assetType, string name, bool isReadOnly, bool isRequired,

                                       IAssetType relatedType,

                                       string reciprocalRelation, string displayBy, string orderByName)

      : base(metaModel, assetType, name, isReadOnly, isRequired, relatedType, reciprocalRelation, displayBy, orderByName)

    {

    }



    /// <summary>
    /// Overrides the base property to return true for every instance.
    /// </summary>
    public override bool IsMultivalue

    {

      get { return true; }

    }

  }

}
