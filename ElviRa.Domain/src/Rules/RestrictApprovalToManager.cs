/*
 * Before a Timesheet change is applied, this fails it when the final state is 128 and the user
 * making the change is not the manager of the Timesheet's member.
 */
using ElviRa.Domain.Enumerations;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
  public class RestrictApprovalToManager : RuleBase, IBusinessRule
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
    /// Verifies we can only set the status of a Timesheet to Approved
    /// if the changedBy attribute is the Timesheet Member's manager.
    /// </summary>
    public void Process(IBusinessRuleContext ctx)
    {
      var managerAttributeExpression = ctx.Final(_memberManager);
      var assetState = ctx.Final(_assetState);

      var isNewStateApproved = Predicate.Equal(assetState, (byte) 128);
      // A null manager counts as wrong. So no one can set state 128 on a Timesheet whose member
      // has no manager.
      var mangerIsWrong = Predicate.Or(
        Predicate.IsNull(managerAttributeExpression),
        Predicate.NotEqual(ctx.ChangedBy, managerAttributeExpression));

      // Changes to any other state pass, no matter who makes them.
      ctx.AddPrevalidation(ConditionalThrow(Predicate.And(mangerIsWrong, isNewStateApproved)));
    }
  }
}
