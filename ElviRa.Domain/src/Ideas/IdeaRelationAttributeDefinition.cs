/*
 * Describes a relation-typed attribute of an idea asset type. It keeps the related asset type and
 * the names of a reciprocal attribute and a display-by attribute. Those names are turned into
 * attribute definitions on each property read. Both constructors pass AttributeType.Relation and
 * two false flags to the base.
 */
using ElviRa.Meta;



namespace ElviRa.Domain.Ideas

{

  public class IdeaRelationAttributeDefinition : IdeaAttributeDefinition

  {

    /// <summary>
    /// These fields hold attribute names, not definitions, so the lookup waits until a property is
    /// read.
    /// </summary>
    protected string _reciprocalRelationDef;

    protected string _displayByDef;



    public IdeaRelationAttributeDefinition(IdeaMetaModel metaModel, IdeaAssetType assetType, string name, bool isReadOnly, bool isRequired,

                                           IAssetType relatedType, string reciprocalRelation, string displayBy, string orderByName)

      : base(metaModel, assetType, name, AttributeType.Relation, isReadOnly, isRequired, false, false, orderByName)

    {

      RelatedAssetType = relatedType;

      _reciprocalRelationDef = reciprocalRelation;

      _displayByDef = displayBy;

    }



    public IdeaRelationAttributeDefinition(IdeaMetaModel metaModel, IdeaAssetType assetType, string name, bool isReadOnly, bool isRequired,

                                           IAssetType relatedType, string reciprocalRelation, string displayBy, string orderByName,

                                           string validValuesFilter)

      : base(metaModel, assetType, name, AttributeType.Relation, isReadOnly, isRequired, false, false, orderByName)

    {

      RelatedAssetType = relatedType;

      _reciprocalRelationDef = reciprocalRelation;

      _displayByDef = displayBy;

    }



    public override IAttributeDefinition ReciprocalRelation

    {

      get

      {

        IAttributeDefinition reciprocal = null;



        // A null or empty name means there is no reciprocal. The property then returns null
        // without touching RelatedAssetType.
        if (!string.IsNullOrEmpty(_reciprocalRelationDef))

        {

          // The lookup runs on the related asset type, not this attribute's own type, because the
          // reciprocal sits on the other end of the relation.
          reciprocal = RelatedAssetType.GetAttributeDefinition(_reciprocalRelationDef);

        }



        return reciprocal;

      }

    }



    public override IAttributeDefinition DisplayByAttribute

    {

      get

      {

        // This attribute is the default, so a relation with no display-by name is shown by its own
        // definition.
        IAttributeDefinition displayBy = this;



        if (!string.IsNullOrEmpty(_displayByDef))

        {

          // Unlike the reciprocal, this name is resolved on this attribute's own AssetType.
          displayBy = AssetType.GetAttributeDefinition(_displayByDef);

        }



        return displayBy;

      }

    }

  }

}
