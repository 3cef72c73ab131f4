/*
 * Before a Timesheet change is applied, this fails it when the state moves from 128 to 64 and the
 * user making the change is not the member's manager. All three conditions must hold for the
 * error.
 */
using ElviRa.Domain.Enumerations;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
  public class RestrictUnapprovalToManager : RuleBase, IBusinessRule
  {
    private IAttributeDefinition _memberManager;
    private IAttributeDefinition _assetState;

    protected override void InternalInitialize(IMetaModel meta, string initializer)
    {
      var timesheetAssetType = meta.GetAssetType("Timesheet");
      _memberManager = timesheetAssetType.GetAttributeDefinition("Member.Manager");
      _assetState = timesheetAssetType.GetAttributeDefinition("AssetState");
    }

    /// <summary>
    /// Verifies we can only change the status of a Timesheet from Approved back to unapproved
    /// if the changedBy attribute is the Timesheet member's manager.
    /// </summary>
    public void Process(IBusinessRuleContext ctx)
    {
      var managerAttributeExpression = ctx.Final(_memberManager);
      var assetStateFinalExpression = ctx.Final(_assetState);
      var assetStateOriginalExpression = ctx.Original(_assetState);

      // A null manager counts as wrong, so such a Timesheet cannot be moved from 128 to 64 at all.
      var mangerIsWrong = Predicate.Or(
        Predicate.IsNull(managerAttributeExpression), 
        Predicate.NotEqual(ctx.ChangedBy, managerAttributeExpression));

      var isNewStateUnapproved = Predicate.Equal(assetStateFinalExpression, (byte) 64);

      // Checking the original state limits the rule to that one transition. A move to 64 from any
      // state other than 128 passes.
      var wasPreviousStateApproved = Predicate.Equal(assetStateOriginalExpression, (byte) 128);

      ctx.AddPrevalidation(ConditionalThrow(Predicate.And(mangerIsWrong, isNewStateUnapproved, wasPreviousStateApproved)));
    }
  }
}
