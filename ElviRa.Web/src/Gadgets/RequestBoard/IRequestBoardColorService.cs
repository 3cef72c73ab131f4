/*
 * Request board coloring: color info for one asset, plus ForInstance, which takes a request board
 * service and returns another request board color service.
 */
using ElviRa.Web.DomainServices.Coloring;
using ElviRa.Web.Gadgets.Boards;

namespace ElviRa.Web.Gadgets.RequestBoard
{
    public interface IRequestBoardColorService : IBoardColorService
    {
        ColorByInfo ColorByInfoFor(Asset asset);
        IRequestBoardColorService ForInstance(IRequestBoardService service);
    }
}
