using System;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
  internal class TimesheetHasNoExplicitTimeValue : RuleBase, IBusinessRule
  {
    private IAttributeDefinition _beginDate;

    private IAssetType _timesheetType;

    protected override void InternalInitialize(IMetaModel meta, string initializer)
    {
      _timesheetType = meta.GetAssetType("Timesheet");
      _beginDate = _timesheetType.GetAttributeDefinition("BeginDate");
    }

    /// <summary>
    /// Verifies that the Timesheets Begin Date has no explicit time value
    /// i.e 5/22/2007 00:00:00.000 is valid, 5/22/2007 00:00:03.347 is invalid 
    /// </summary>
    public void Process(IBusinessRuleContext ctx)
    {
      var finalBeginDate = ctx.Final(_beginDate);
      var dateWithoutTime = Expression.DateWithoutTime(finalBeginDate);

      // Rejects any BeginDate with a time part; for example 00:00:03.347 differs from its
      // date-only value and fails.
      ctx.AddPrevalidation(ConditionalThrow(Predicate.NotEqual(finalBeginDate, dateWithoutTime)));
    }
  }
}
