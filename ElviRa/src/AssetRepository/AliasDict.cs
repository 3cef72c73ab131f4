/*
 * String-to-string dictionary type that adds no members of its own.
 */
using System.Collections.Generic;

namespace ElviRa.AssetRepository
{
    public class AliasDict : Dictionary<string, string>
    {

    }
}
