/*
 * This cascades an asset's deletion to its allocations. A subclass names the AssetState attribute
 * to watch. When that attribute's final value is Deleted, the allocations whose AssetID is the
 * asset and whose state is below Deleted are marked deleted through a history-tracked update.
 */
using ElviRa.Domain.Enumerations;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
  public abstract class DeletesCascadeToAllocations : RuleBase, IBusinessRule
  {
    private IAttributeDefinition _assetStateDef;

    /// <summary>
    /// This is the full attribute name in the form Type.Attribute. InternalInitialize resolves it
    /// once, so each subclass must return a name that the meta model knows.
    /// </summary>
    protected abstract string AttributeDef { get; }

    protected override void InternalInitialize(IMetaModel meta, string initializer)
    {
      _assetStateDef = meta.GetAttributeDefinition(AttributeDef);
    }

    /// <summary>
    /// Deletes all Allocations asociated with the asset
    /// if the asset AssetState is set to deleted (255)
    /// </summary>
    public void Process(IBusinessRuleContext ctx)
    {
      var allocationTableUpdate = GetUpdateStatement("Allocation_Now", ctx);

      //check if the asset state changes to 255
      var ifState = new IfStatement(ctx.Final(_assetStateDef).EqualTo((byte)AssetState.Deleted));
      ifState.Statements.Add(allocationTableUpdate);

      ctx.AddCascadingChange(ifState);
    }

    private static UpdateStatement GetUpdateStatement(string table, IBusinessRuleContext ctx)
    {
      var update = ctx.UpdateStatementWithHistoryTracking(table);
      update.Update("AuditBegin", ctx.Audit);
      update.Update("AssetState", (byte)AssetState.Deleted);
      update.WhereFieldEqual("AssetID", ctx.ID);
      // Rows that are already Deleted are skipped, so they get no new history entry.
      update.Where(update["AssetState"].IsLessThan((byte)AssetState.Deleted));
      return update;
    }
  }

  public class ScopeDeletesCascadeToAllocations : DeletesCascadeToAllocations
  {
    protected override string AttributeDef
    {
      get
      {
        return "Scope.AssetState";
      }
    }
  }

  public class StrategicThemeDeletesCascadeToAllocations : DeletesCascadeToAllocations
  {
    protected override string AttributeDef
    {
      get
      {
        return "StrategicTheme.AssetState";
      }
    }
  }
}
