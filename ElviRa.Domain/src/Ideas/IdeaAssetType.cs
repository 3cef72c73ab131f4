/*
 * Implements IIdeaAssetType for the Ideas domain. The type keeps its attribute definitions and
 * operations in two name-keyed dictionaries, filled through AddAttributeDefinition and
 * AddOperation, and answers each lookup and well-known attribute query from them. Other queries,
 * such as those for rights and relations, get fixed values. The name, description and
 * default-order attributes are stored as names and looked up each time they are read, so they only
 * resolve once the matching definitions have been added. The base type is held as a token and
 * fetched from the meta model on demand. Saving goes to the ISaveAsset passed in, after the
 * context's type is checked.
 */
using System;

using System.Collections.Generic;

using ElviRa.Meta;



namespace ElviRa.Domain.Ideas

{

  public partial class IdeaAssetType : IIdeaAssetType

  {

    /// <summary>
    /// Created by the field initializer, so both dictionaries exist before the constructor runs;
    /// they use the default string comparer, so names are case-sensitive.
    /// </summary>
    Dictionary<string, IAttributeDefinition> _attributeDefinitions = new Dictionary<string, IAttributeDefinition>();

    Dictionary<string, IOperation> _operations = new Dictionary<string, IOperation>();

    private readonly IMetaModel _metaModel;
    /// <summary>
    /// Attribute names rather than definitions; they are resolved lazily through
    /// FindAttributeDefinition.
    /// </summary>
    private readonly string _nameDef;
    private readonly string _descriptionDef;
    private readonly string _defaultOrderByDef;
    /// <summary>
    /// Token of the base type, passed to IMetaModel.GetAssetType whenever Base is read; null or
    /// empty means no base.
    /// </summary>
    private readonly string _baseType;
    private readonly ISaveAsset _saver;

    public string Token { get; }



    public IdeaAssetType(IMetaModel metaModel, string token, string nameDefintion, string descriptionDefinition,

                       string defaultOrderByDefinition, string baseType, ISaveAsset saver)

    {

      Token = token;

      _metaModel = metaModel;

      _nameDef = nameDefintion;

      _descriptionDef = descriptionDefinition;

      _defaultOrderByDef = defaultOrderByDefinition;

      _baseType = baseType;

      _saver = saver;

    }



    public void AddAttributeDefinition(IdeaAttributeDefinition attributeDefinition)

    {

      // A later definition with the same Name overwrites the earlier one.
      _attributeDefinitions[attributeDefinition.Name] = attributeDefinition;

    }



    public void AddOperation(IdeaOperation operation)

    {

      _operations[operation.Name] = operation;

    }



    public object ResolveName(string name)

    {

      // Uses the indexer, which returns null for unknown names, and turns that null into a
      // MetaException.
      object resolved = this[name];



      if (resolved == null)

      {

        throw new MetaException("Invalid attribute name", name);

      }



      return resolved;

    }



    public object this[string name]

    {

      get

      {

        IAttributeDefinition attributeDef;



        // Attribute lookup comes first, so an operation sharing an attribute's name is hidden from
        // the indexer.
        if (_attributeDefinitions.TryGetValue(name, out attributeDef))

        {

          return attributeDef;

        }



        IOperation operation;



        if (_operations.TryGetValue(name, out operation))

        {

          return operation;

        }



        return null;

      }

    }



    public IAssetType Base

    {

      get

      {

        if (!String.IsNullOrEmpty(_baseType))

        {

          return _metaModel.GetAssetType(_baseType);

        }



        return null;

      }

    }



    public IAssetType Root

    {

      get { return this; }

    }



    public bool Is(IAssetType targetType)

    {

      // Follows the Base chain upward from this type, comparing by reference, so a type also Is
      // itself. Example: if C's base is B and B's base is A, C.Is(A) visits C, B, A and returns
      // true.
      for (IAssetType currentType = this; currentType != null; currentType = currentType.Base)

      {

        if (currentType == targetType)

        {

          return true;

        }

      }



      return false;

    }



    public IEnumerable<IAssetType> AssetTypes

    {

      get { return new IAssetType[0]; }

    }



    public ICollection<IAssetType> ConcreteAssetTypes

    {

      get { return new IAssetType[] { this }; }

    }



    public bool HasTypes

    {

      get { return false; }

    }



    public bool IsLicensed

    {

      get { return true; }

    }



    public IAttributeDefinition GetAttributeDefinition(string name)

    {

      IAttributeDefinition attributeDef;



      if (_attributeDefinitions.TryGetValue(name, out attributeDef))

      {

        return attributeDef;

      }



      throw new MetaException("Invalid attribute name", name);

    }



    public ICollection<IAttributeDefinition> GetAllAttributeDefinitions()

    {

      // A live view of the dictionary values, not a snapshot.
      return _attributeDefinitions.Values;

    }



    public ICollection<IAttributeDefinition> GetBasicAttributeDefinitions()

    {

      return new IAttributeDefinition[0];

    }



    public IOperation GetOperation(string name)

    {

      IOperation operation;



      if (_operations.TryGetValue(name, out operation))

      {

        return operation;

      }



      throw new MetaException("Invalid operation name", name);

    }



    public ICollection<IOperation> GetAllOperations()

    {

      return _operations.Values;

    }



    IAttributeDefinition FindAttributeDefinition(string name)

    {

      // A name that is set but not defined throws through GetAttributeDefinition.
      return String.IsNullOrEmpty(name) ? null : GetAttributeDefinition(name);

    }



    IAttributeDefinition SafeFindAttributeDefinition(string name)

    {

      if (String.IsNullOrEmpty(name))

      {

        return null;

      }



      IAttributeDefinition attributeDef;



      // The bool result is ignored; the out value is null when the name is absent.
      TryGetAttributeDefinition(name, out attributeDef);



      return attributeDef;

    }



    public IAttributeDefinition IDAttribute

    {

      // Throws MetaException when no ID definition was added.
      get { return GetAttributeDefinition("ID"); }

    }



    public IAttributeDefinition NameAttribute

    {

      get { return FindAttributeDefinition(_nameDef); }

    }



    public IAttributeDefinition ShortNameAttribute

    {

      get { return null; }

    }



    public IAttributeDefinition DescriptionAttribute

    {

      get { return FindAttributeDefinition(_descriptionDef); }

    }



    public IAttributeDefinition DeletableAttribute

    {

      get { return GetAttributeDefinition("IsDeletable"); }

    }



    public IAttributeDefinition ReadOnlyAttribute

    {

      get { return GetAttributeDefinition("IsReadOnly"); }

    }



    public IAttributeDefinition DefaultOrderByAttribute

    {

      get { return FindAttributeDefinition(_defaultOrderByDef); }

    }



    public IAttributeDefinition DefaultDisplayByAttribute

    {

      // Same definition as NameAttribute, so it is null when no name attribute name was given.
      get { return NameAttribute; }

    }



    public IAttributeDefinition DefaultHierarchyAttribute

    {

      get { return null; }

    }



    public IAttributeDefinition ExternalReferenceAttribute

    {

      get { return SafeFindAttributeDefinition("ExternalReference"); }

    }



    public IAttributeDefinition SecurityScopeRelation

    {

      get { return null; }

    }



    public IAttributeDefinition SecureViaRelation

    {

      get { return null; }

    }



    public IAttributeDefinition ScopeRelation

    {

      get { return null; }

    }



    /// <summary>
    /// Ideas types raise no events and have no primary relations.
    /// </summary>
    public IEventDefinition GetEventDefinition(string name)

    {

      // Always throws; e.g. Token Idea and name Changed give the message Unknown EventDefinition
      // 'Idea.Changed'.
      throw new MetaException(string.Format("Unknown EventDefinition '{0}.{1}'", Token, name));

    }



    public IEventDefinition ChangedEvent

    {

      get { return null; }

    }



    public IAttributeDefinition PrimaryRelation(IAssetType relatedtype)

    {

      // Returns null for every related type.
      return null;

    }



    public NamedBitCollection ViewRights

    {

      // A fresh collection per read; modifying it has no effect on later reads.
      get { return new NamedBitCollection(); }

    }



    public NamedBitCollection UpdateRights

    {

      get { return new NamedBitCollection(); }

    }



    public NamedBitCollection UpdatePrivileges

    {

      get { return new NamedBitCollection(); }

    }



    public bool UseViewPermissionsForUpdate

    {

      get { return false; }

    }



    public NamedBitCollection ActualUpdateRights

    {

      get { return new NamedBitCollection(); }

    }



    public string DisplayName

    {

      get { return "AssetType'" + Token; }

    }



    public bool IsCanned

    {

      get { return true; }

    }



    public bool TryGetAttributeDefinition(string name, out IAttributeDefinition def)

    {

      return _attributeDefinitions.TryGetValue(name, out def);

    }



    public bool TryGetOperation(string name, out IOperation op)

    {

      return _operations.TryGetValue(name, out op);

    }



    public override string ToString()

    {

      return Token;

    }



    public int Save(ISaveContext context)

    {

      // The reference check against this instance comes before the saver check, so a wrong type is
      // reported even when no saver was supplied.
      if (context.AssetType != this)

      {

        throw new NotSupportedException(

          string.Format(

            "{0} cannot save asset of type {1}", Token, context.AssetType.Token));

      }



      if (_saver == null)

      {

        throw new NotSupportedException("Unable to save " + Token);

      }



      // The saver's integer result is passed back unchanged.
      return _saver.Save(context);

    }

  }

}
