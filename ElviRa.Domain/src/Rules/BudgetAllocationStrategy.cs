/*
 * Before a change is applied, this rejects a Budget whose final allocation strategy is not one of
 * the member names of the BudgetAllocationStrategy enumeration.
 */
using System;
using System.Linq;
using ElviRa.Domain.Enumerations;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
  public class BudgetAllocationStrategy : RuleBase, IBusinessRule
  {
    private IAttributeDefinition _allocationStrategy;

    protected override void InternalInitialize(IMetaModel meta, string initializer)
    {
      _allocationStrategy = meta.GetAttributeDefinition("Budget.AllocationStrategy");
    }

    /// <summary>
    /// Verifies the value of the allocation strategy.
    /// </summary>
    /// <param name="ctx">Context of the update.</param>
    public void Process(IBusinessRuleContext ctx)
    {
      // The allowed list is rebuilt on every call from the enumeration's names. Each name becomes
      // an ANSI string literal for the NotIn test.
      var names = (from value in Enum.GetNames(typeof (Enumerations.BudgetAllocationStrategy)) select Expression.Ansi(value)).ToList();

      var strategy = ctx.Final(_allocationStrategy);

      ctx.AddPrevalidation(ConditionalThrow(Predicate.NotIn(strategy, names)));
    }
  }
}
