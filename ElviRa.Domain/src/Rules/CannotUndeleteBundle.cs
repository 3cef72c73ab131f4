/*
 * After a change is applied, this fails it when a Bundle that was originally Deleted ends in any
 * other state.
 */
using System;
using ElviRa.Domain.Enumerations;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
  internal class CannotUndeleteBundle : RuleBase, IBusinessRule
  {
    readonly byte _deleted = (byte)AssetState.Deleted;
    private IAttributeDefinition _assetState;

    protected override void InternalInitialize(IMetaModel meta, string initializer)
    {
      _assetState = meta.GetAttributeDefinition("Bundle.AssetState");
    }

    /// <summary>
    /// Ensures that you cannot undelete a Bundle
    /// </summary>
    /// <param name="ctx"></param>
    public void Process(IBusinessRuleContext ctx)
    {
      var wasDeleted = Predicate.Equal(ctx.Original(_assetState), _deleted);
      var notDeleted = Predicate.NotEqual(ctx.Final(_assetState), _deleted);
      // A Bundle that stays deleted passes this check. So does one that was never deleted.
      ctx.AddPostvalidation(ConditionalThrow(wasDeleted & notDeleted));
    }
  }
}
