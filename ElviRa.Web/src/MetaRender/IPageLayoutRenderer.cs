/*
 * Page renderer that also accepts widgets by profile path and entities by renderer; it does not
 * extend IPageRenderer.
 */
using System.Web.UI;

namespace ElviRa.Web.MetaRender
{
    public interface IPageLayoutRenderer
    {
        void AddContentWidget(string profilePath);
        void AddContentEntity(IRenderer renderer);
        Control TopLevelElement {get;}
        string PageTitle {get;}
    }
}
