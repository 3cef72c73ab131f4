/*
 * Before a Timesheet change is applied, this fails it when Expression.DayOfWeek of the final
 * BeginDate is not 1.
 */
using System;
using ElviRa.Domain.Enumerations;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
  public class RestrictTimesheetBeginDayOfWeek : RuleBase, IBusinessRule
  {
    private IAssetType _timesheetType;

    private IAttributeDefinition _beginDate;

    protected override void InternalInitialize(IMetaModel meta, string initializer)
    {
      _timesheetType = meta.GetAssetType("Timesheet");
      _beginDate = _timesheetType.GetAttributeDefinition("BeginDate");
    }

    /// <summary>
    /// Verifies we can only set the BeginDate to a Sunday.
    /// </summary>
    public void Process(IBusinessRuleContext ctx)
    {
      var finalBeginDate = ctx.Final(_beginDate);
      var dayOfWeek = Expression.DayOfWeek(finalBeginDate);

      // The summary treats 1 as Sunday. Any other result raises the error.
      ctx.AddPrevalidation(ConditionalThrow(Predicate.NotEqual(dayOfWeek, (byte)1)));
    }
  }
}
