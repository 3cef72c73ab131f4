/*
 * Works out color information for story board cards. The board service supplies the color-by
 * relation, a card qualifies only when its asset type passes Is against that relation's asset
 * type, and the inherited GetColorByInfo builds the result.
 */
using ElviRa.Meta;
using ElviRa.Web.DomainServices.Coloring;
using ElviRa.Web.Gadgets.Boards;
using ElviRa.Web.Gadgets.TaskBoard;
using ElviRa.Utility;
using ElviRa.Web.Util;
using ElviRa.Web.Config;

namespace ElviRa.Web.Gadgets.StoryBoard {
    /// <summary>
    /// Colors story board cards by the board's color-by relation.
    /// </summary>
    public class StoryBoardColorService : BoardColorService, IStoryBoardColorService {
        private readonly IStoryBoardService _boardService;
        private readonly ServicesFrontEnd _services;
        private readonly ILocalizer _localizer;
        private readonly IContextManager _contextManager;

        /// <summary>
        /// The same board service, front end, localizer and context manager also go to the base
        /// class, which takes them in a different argument order.
        /// </summary>
        public StoryBoardColorService(IStoryBoardService boardService, ServicesFrontEnd services, ILocalizer localizer, IContextManager contextManager)
            : base(boardService, services, contextManager, localizer) {
            _boardService = boardService;
            _services = services;
            _localizer = localizer;
            _contextManager = contextManager;
        }
        
        public ColorByInfo ColorByInfoFor(Asset asset) {
            // Cards whose type does not own the color-by relation get ColorByInfo.Null.
            if(!ColoringIsEnabled(asset)) {
                return ColorByInfo.Null;
            }

            IAttributeDefinition relationToColorBy = _boardService.ColorByRelation;
            return GetColorByInfo(asset, relationToColorBy);
        }

        private bool ColoringIsEnabled(Asset asset) {
            // The null check comes first, so a board with no color-by relation turns coloring off
            // instead of failing when AssetType is read.
            return _boardService.ColorByRelation != null && asset.AssetType.Is(_boardService.ColorByRelation.AssetType);
        }
    }
}
