using ElviRa.Domain.Enumerations;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Domain.Rules
{
  public class AssetIsPermanent : RuleBase, IBusinessRule
  {
    protected override void InternalInitialize(IMetaModel meta, string initializer)
    {
    }

    /// <summary>
    /// Throws an exception if the tested asset is not found to be permanent. 
    /// </summary>
    public void Process(IBusinessRuleContext ctx)
    {
      // the post validation test should match the test that we do to implement the cascading delete
      ctx.AddPostvalidation(ConditionalThrow(Predicate.Equal(ctx.Final(ctx.MainAssetType.GetAttributeDefinition("AssetState")), (byte)AssetState.Deleted)));
    }
  }
}
