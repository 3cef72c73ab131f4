/*
 * Builds a renderable view from a search view model.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Models;

namespace ElviRa.Web;

public interface ISearchViewRenderer
{
    IRenderable Build(ISearchViewModel model);
}
