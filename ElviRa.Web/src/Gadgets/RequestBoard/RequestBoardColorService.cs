/*
 * Card coloring for the request board: checks whether an asset can be colored under the board's
 * color-by relation and, if so, hands off to the shared coloring logic in the base class;
 * ForInstance rebinds it to another board service.
 */
using System.Web;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices.Coloring;
using ElviRa.Web.Gadgets.TaskBoard;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets.RequestBoard {
    public class RequestBoardColorService : BoardColorService, IRequestBoardColorService {
        private readonly IRequestBoardService _boardService;
        private readonly ServicesFrontEnd _services;
        private readonly ILocalizer _localizer;
        private readonly IContextManager _contextManager;

        public RequestBoardColorService(IRequestBoardService boardService, ServicesFrontEnd services, ILocalizer localizer, IContextManager contextManager) : base(boardService, services, contextManager, localizer) {
            _boardService = boardService;
            _services = services;
            _localizer = localizer;
            _contextManager = contextManager;  
        }

        public ColorByInfo ColorByInfoFor(Asset asset) {
            // Coloring applies only when a color-by relation is configured and the asset's type
            // passes Is against that relation's asset type; otherwise the null color info is
            // returned.
            if(!ColoringIsEnabled(asset)) {
                return ColorByInfo.Null;
            }
            var boundValues = _boardService.ColorByRelation;
            return GetColorByInfo(asset, boundValues);
        }

        private bool ColoringIsEnabled(Asset asset) {
            return _boardService.ColorByRelation != null && asset.AssetType.Is(_boardService.ColorByRelation.AssetType);
        }

        public IRequestBoardColorService ForInstance(IRequestBoardService service)
        {
            // Shares the services, localizer and context manager; only the board service changes.
            return new RequestBoardColorService(service, _services, _localizer, _contextManager);
        }
    }
}
