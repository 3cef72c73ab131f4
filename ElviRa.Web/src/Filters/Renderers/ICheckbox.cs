/*
 * Checkbox filter contract: turns a resolver string into a checked state and supplies the resolver
 * strings for checked and unchecked.
 */
using System.Web;

namespace ElviRa.Web.Filters.Renderers
{
    public interface ICheckbox
    {
        bool ParseValue(string value);
        string ResolverValueWhenSelected();
        string ResolverValueWhenUnSelected();
        bool HideAppliedFilter { get; }
    }
}
