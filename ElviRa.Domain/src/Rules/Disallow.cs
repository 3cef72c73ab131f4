using System;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
  public class Disallow : RuleBase, IBusinessRule
  {
    protected override void InternalInitialize(IMetaModel meta, string initializer)
    {
    }

    /// <summary>
    /// Throws an exception with the message specified in the initializer.
    /// </summary>
    public void Process(IBusinessRuleContext ctx)
    {
      // The predicate is always true, so every change this rule is attached to is rejected before
      // it is applied.
      ctx.AddPrevalidation(ConditionalThrow(Predicate.True()));
    }
  }
}
