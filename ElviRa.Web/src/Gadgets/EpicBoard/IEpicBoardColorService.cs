/*
 * Epic board coloring: color info for one asset, plus ForInstance, which takes an epic board
 * service and returns another epic board color service.
 */
using ElviRa.Web.DomainServices.Coloring;
using ElviRa.Web.Gadgets.Boards;

namespace ElviRa.Web.Gadgets.EpicBoard
{
    public interface IEpicBoardColorService : IBoardColorService
    {
        ColorByInfo ColorByInfoFor(Asset asset);
        IEpicBoardColorService ForInstance(IEpicBoardService epicBoardService);
    }
}
