/*
 * This restricts an asset-type attribute to a configured set of type names. A change whose final
 * value is not among those names raises an error.
 */
using System;
using System.Data;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
  public class EnforceAssetType : RuleBase, IBusinessRule
  {
    private Expression[] _allowedTypes;
    private IAttributeDefinition _validTypeDefinition;

    protected override void InternalInitialize(IMetaModel meta, string initializer)
    {
      var parts = initializer.Split('|');
      // The initializer needs exactly one '|'. For example, "A.B|T1,T2" names the attribute A.B
      // and two allowed types.
      if(parts.Length != 2)
      {
        throw new ArgumentException("AttributeDefinition|AssetType[,AssetType]","initializer");
      }
      _validTypeDefinition = meta.GetAttributeDefinition(parts[0]);
      var types = parts[1].Split(',');
      // Each type becomes a fixed-length ANSI literal for the NotIn comparison.
      _allowedTypes = types.Select(type=> Expression.Literal(type, DbType.AnsiStringFixedLength)).Cast<Expression>().ToArray();
    }

    /// <summary>
    /// Verifies the value of an asset type field.
    /// </summary>
    /// <param name="ctx">Context of the update.</param>
    public void Process(IBusinessRuleContext ctx)
    {
      var assetType = ctx.Final(_validTypeDefinition);

      var isNotValid = Predicate.NotIn(assetType, _allowedTypes);

      ctx.AddNewValueAssignment(ConditionalThrow(isNotValid));
    }
  }
}
