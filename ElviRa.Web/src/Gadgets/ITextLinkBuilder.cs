/*
 * Creates a read-only control for an Oid with the given text and closed state.
 */
using System.Web;
using ElviRa.Web.Controls;

namespace ElviRa.Web.Gadgets
{
    public interface ITextLinkBuilder
    {
        V1ControlRenderer CreateReadOnlyControl(Oid oid, string text, bool closed);
    }
}
