/*
 * Configuration of one asset type: its name, token, visibility, list flag and field
 * configurations.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Models.Visibility
{
    public interface IAssetTypeConfiguration
    {
        IEnumerable<IFieldConfiguration> Fields { get; }
        string Name { get; }
        bool IsVisible { get; }
        bool IsListType { get; }
        string Token { get; }
    }
}
