/*
 * When a Bundle's final state is Deleted, this queues a history-tracked update. The update marks
 * current Bundles as deleted when they share its package reference and version and have the same
 * or an earlier revision.
 */
using ElviRa.Domain.Enumerations;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
  public class DeleteBundleRevision : RuleBase, IBusinessRule
  {
    readonly Expression _deleted = (byte)AssetState.Deleted;
    private IAttributeDefinition _assetState;
    private IAttributeDefinition _assetVersion;
    private IAttributeDefinition _assetRevision;
    private IAttributeDefinition _assetReference;

    protected override void InternalInitialize(IMetaModel meta, string initializer)
    {
      _assetState = meta.GetAttributeDefinition("Bundle.AssetState");
      _assetVersion = meta.GetAttributeDefinition("Bundle.PackageVersion");
      _assetRevision = meta.GetAttributeDefinition("Bundle.PackageRevision");
      _assetReference = meta.GetAttributeDefinition("Bundle.PackageReference");
    }

    public void Process(IBusinessRuleContext ctx)
    {
      var hasBeenDeleted = ctx.Final(_assetState).EqualTo(_deleted);

      //The Bundle you are deleting was the approved version for one or more Bundles.
      //Obsolete (Delete) all the Bundles that refer to this Bundle.
      UpdateStatement delete = ctx.UpdateStatementWithHistoryTracking("BaseAsset_Now");
      delete.Update("AuditBegin", ctx.Audit);
      delete.Update("AssetState", (byte)AssetState.Deleted);

      //Specify the Bundle we are trying to delete, uses a Self Join.
      var bundleNowBundle = delete.UpdateTable.InnerJoin("Bundle_Now");
      // The inner join limits BaseAsset_Now to Bundle rows that match the deleted Bundle's package
      // identity.
      bundleNowBundle.On(Predicate.And(
        Predicate.Equal(delete["ID"], bundleNowBundle["ID"]),
        Predicate.LessThan(delete["AssetState"], (byte)AssetState.Closed),
        Predicate.Equal(bundleNowBundle["PackageReference"], ctx.Final(_assetReference)),
        Predicate.Or(
          Predicate.Equal(bundleNowBundle["PackageVersion"], ctx.Final(_assetVersion)),
          Predicate.And(
            Predicate.IsNull(bundleNowBundle["PackageVersion"]),
            Predicate.IsNull(ctx.Final(_assetVersion)))),
        Predicate.LessOrEqual(bundleNowBundle["PackageRevision"], ctx.Final(_assetRevision))));

      ctx.AddCascadingChange(new IfStatement(hasBeenDeleted, delete));
    }
  }
}
