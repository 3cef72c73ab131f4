/*
 * Layout controller whose page can be read or set, with a page title and a print option flag.
 */
using ElviRa.Web.MetaRender;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.MetaControllers
{
    public interface IPageLayoutController : IMetaController
    {
        Page CurrentPage { get; set; }
        string PageTitle { get; }
        bool HasPrintOption { get; }
    }
}
