/*
 * Settings for one client filter renderer: its name, label and type, the resolver it binds to and
 * that resolver's default value, its group and attribute token, and display flags such as
 * disabled, visible, multi-value, removable and boolean.
 */
namespace ElviRa.Web.Filters
{
    public interface IClientRendererConfiguration
    {
        string name { get; }
        string label { get; }
        string resolverName { get; }
        string type { get; }
        string resolverDefaultValue { get; }
        bool disabled { get; }
        bool visible { get; }
        string groupName { get; }
        bool multiValue { get; }
        bool hasQuickAction { get; }
        bool isRemovable { get; }
        bool displayDefault { get; }
        bool hideAppliedFilter { get; }
        string attributeToken { get; }
        bool isBoolean { get; }
    }
}
