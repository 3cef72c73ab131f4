/*
 * Looks up tag colours within an asset list: one tag name returns one string, several return a
 * name-to-colour dictionary.
 */
using System.Collections.Generic;

namespace ElviRa.Web.ControlManager.Controls;

public interface ITagColorCache
{
    string Get(AssetList assets, string tagName);
    IDictionary<string, string> Get(AssetList assets, IEnumerable<string> tags);
}
