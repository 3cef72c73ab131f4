/*
 * Exposes a page's top-level control and its title.
 */
namespace ElviRa.Web.MetaRender {
    using System.Web.UI;

    public interface IPageRenderer {
        Control TopLevelElement {get;}
        string PageTitle {get;}
    }
}
