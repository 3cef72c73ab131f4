/*
 * Decides the color info for an epic-board card. Coloring applies only when the board service has
 * a color-by relation and the asset's type matches that relation's asset type; otherwise the null
 * color info is returned. Matching assets go to the inherited GetColorByInfo. ForInstance builds a
 * fresh service bound to another board service, reusing this one's front-end services, localizer
 * and context manager.
 */
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices.Coloring;
using ElviRa.Web.Gadgets.Boards;
using ElviRa.Web.Gadgets.TaskBoard;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets.EpicBoard {
    public class EpicBoardColorService : BoardColorService, IEpicBoardColorService {
        /// <summary>
        /// Also handed to the base, but kept here so ColorByRelation is read from this board on
        /// every call.
        /// </summary>
        private readonly IEpicBoardService _boardService;

        private readonly ServicesFrontEnd _services;
        private readonly ILocalizer _localizer;

        private readonly IContextManager _contextManager;

        public EpicBoardColorService(
            IEpicBoardService boardService,
            ServicesFrontEnd services,
            ILocalizer localizer,
            IContextManager contextManager)
            : base(boardService, services, contextManager, localizer) {
            _boardService = boardService;
            _services = services;
            _localizer = localizer;
            _contextManager = contextManager;
        }

        public ColorByInfo ColorByInfoFor(Asset asset) {
            if(!ColoringIsEnabled(asset)) {
                return ColorByInfo.Null;
            }
            var attributeDefinition = _boardService.ColorByRelation;
            return GetColorByInfo(asset, attributeDefinition);
        }

        private bool ColoringIsEnabled(Asset asset) {
            // The null test must come first: the && short-circuit keeps a board without a color-by
            // relation from reading AssetType on null.
            return (_boardService.ColorByRelation != null) && asset.AssetType.Is(_boardService.ColorByRelation.AssetType);
        }

        public IEpicBoardColorService ForInstance(IEpicBoardService epicBoardService) {
            // The other collaborators carry over unchanged, so only the board whose relation
            // drives coloring differs.
            return new EpicBoardColorService(epicBoardService, _services, _localizer, _contextManager);
        }
    }
}
