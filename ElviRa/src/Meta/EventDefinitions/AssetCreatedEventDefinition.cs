/*
 * Event definition reporting AssetCreated whose two BaseMetaEventDefinition hooks answer
 * unconditionally: the event may always have occurred, and its occurrence predicate is
 * Predicate.True(), so it adds no condition of its own.
 */
using System;
using ElviRa.Eventing;
using ElviRa.Relational;
	
namespace ElviRa.Meta.EventDefinitions
{
  internal class AssetCreatedEventDefinition : BaseMetaEventDefinition
  {
    public AssetCreatedEventDefinition(string name, IAssetType assetType)
      :base(name, assetType)
    { }

    protected override bool EventMayHaveOccurred(IBusinessRuleContext ctx)
    {
      return true;
    }

    protected override Predicate GetEventOccuredPredicate(IBusinessRuleContext ctx)
    {
      return Predicate.True();
    }

    public override EventDefinitionType Type
    {
      get { return EventDefinitionType.AssetCreated; }
    }
  }
}
