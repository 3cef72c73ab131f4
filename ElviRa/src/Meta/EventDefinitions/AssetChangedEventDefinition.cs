/*
 * Event definition whose Type always reports AssetChanged; the name and asset type go unchanged to
 * the BaseEventDefinition constructor.
 */
using System;
using ElviRa.Eventing;

namespace ElviRa.Meta.EventDefinitions
{
    internal class AssetChangedEventDefinition : BaseEventDefinition
    {
        public AssetChangedEventDefinition(string name, IAssetType assetType)
            : base(name, assetType)
        { }

        public override EventDefinitionType Type
        {
            get { return EventDefinitionType.AssetChanged; }
        }
    }
}
