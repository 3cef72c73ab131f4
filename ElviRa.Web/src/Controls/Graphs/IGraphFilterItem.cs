/*
 * Read-only view of one graph filter entry: key, value, visibility, auto-apply and changed flags.
 */
namespace ElviRa.Web.Controls.Graphs;

public interface IGraphFilterItem
{
    bool Visible { get; }
    bool AutoApply { get; }
    string Key { get; }
    string Value { get; }
    bool HasChanged { get;  }
}
