/*
 * Serves the print-card dialogs. One action shows per-asset counts for a print profile, and the
 * other renders cards for chosen asset types. The summary action adds the profile path to the
 * shared context manager and hands the same route values to the view for the print preview. Card
 * configuration always asks the service for a fixed set of columns.
 */
namespace ElviRa.Web.Controllers
{
    using DomainServices.PrintCard;
    using Framework;
    using Models.PrintCard;
    using System.Collections.Generic;
    using System.Web.Mvc;
    using ElviRa.Web.Config;

    public class PrintCardController : IceNineController
    {
        private readonly IPrintCardGetService _printCardGetService;
        private readonly IContextManager _contextManager;

        public PrintCardController(IPrintCardGetService printCardGetService, IContextManager contextManager)
        {
            _printCardGetService = printCardGetService;
            _contextManager = contextManager;
        }
 
        /// <summary>
        /// Queries the summary and adds the profile path to the context. The route dictionary given
        /// to the view is the same instance that was added, so both see the same values.
        /// </summary>
        [EstablishRoomContext]
        public PartialViewResult PrintCardSummaryModal(string profilePath)
        {
            var summary = _printCardGetService.QueryForSummary(profilePath);
            var profileContext = new System.Web.Routing.RouteValueDictionary { { "profilePath", profilePath } };
            _contextManager.AddContext(profileContext);
            ViewData.Add("printCardSummary",
                new PrintCardSummaryViewModel
                {
                    SummaryItems = summary.PerAssetSummary,
                    TotalCount = summary.TotalCount,
                    PrintPreviewRouteData = profileContext
                });

            return PartialView();
        }

        /// <summary>
        /// With no asset types selected, renders an empty view model, so the service is not queried
        /// at all.
        /// </summary>
        [HttpGet, EstablishRoomContext]
        public ViewResultBase ConfigureCard(string profilePath, IEnumerable<string> assetTypes)
        {
            if (assetTypes == null)
            {
                ViewData.Add("viewModel", new PrintCardViewModel());
                return PartialView();
            }

            var cards = _printCardGetService.QueryForCertainColumns(profilePath, _defaultColumns, assetTypes, 4, 2);
            var viewModel = new PrintCardViewModel
            {
                PrintCards = cards
            };
            ViewData.Add("viewModel", viewModel);
            return PartialView();
        }

        /// <summary>
        /// The columns requested for every printed card: six fields from ID to Priority.
        /// </summary>
        private static readonly string[] _defaultColumns = new[]
                                                             {
                                                                 "ID", 
                                                                 "Title", 
                                                                 "OwnerWithAvatar", 
                                                                 "Description", 
                                                                 "Estimate", 
                                                                 "Priority"
                                                             }; 
    }
}
