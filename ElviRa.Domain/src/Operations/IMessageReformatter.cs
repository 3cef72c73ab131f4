/*
 * GetNeeds returns the attributes a message needs from an asset type. GetMessage takes an asset,
 * that message and a callback that receives a string-keyed dictionary.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Domain.Operations
{
    public interface IMessageReformatter
    {
        AttributeSelection GetNeeds(IAssetType assetType, string message);
        string GetMessage(Asset asset, string message, Action<Dictionary<string, object>> bagModifier);
    }
}
