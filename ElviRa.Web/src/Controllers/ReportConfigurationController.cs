/*
 * Returns report chart configuration through a Web API GET. Each known report id picks an asset
 * type from the meta model and the builder for that report's configuration model, which is then
 * built for the given primary scope. An unknown id returns null.
 */
namespace ElviRa.Web.Controllers
{
    using System.Web.Http;
    using ElviRa.Meta;
    using ElviRa.ServiceLocator;
    using ElviRa.Web.Framework;
    using ElviRa.Web.Models.Reports;
    using ElviRa.Web.ModelBuilders;

    public class ReportConfigurationController : ApiController
    {
        private readonly IEndowObjects _endowmentService;
        private readonly IMetaModel _metaModel;

        public ReportConfigurationController(IEndowObjects endowmentService, IMetaModel metaModel)
        {
            _endowmentService = endowmentService;
            _metaModel = metaModel;
        }

        [HttpGet]
        [AuthorizeApi]
        public object GetConfiguration(string reportId, string primaryScope)
        {
            // Matching is exact and case-sensitive; for example, "epicbubble" falls through to
            // default.
            switch (reportId)
            {
                case "EpicBubble":
                    IAssetType epicType = _metaModel.GetAssetType("Epic");
                    // The Epic asset type is built into a BubbleChartConfigurationModel, with the
                    // primary scope passed to Build.
                    return _endowmentService.Endow(epicType).With<IBuildAViewModel<string, BubbleChartConfigurationModel>>()
                        .Build(primaryScope);

                case "WorkitemCycleTime":
                    IAssetType workitemType = _metaModel.GetAssetType("PrimaryWorkitem");
                    return _endowmentService.Endow(workitemType)
                       .With<IBuildAViewModel<string, WorkitemCycleConfigurationModel>>()
                       .Build(primaryScope);

                case "ReleaseForecasting":
                    // ReleaseForecasting is configured from the WorkitemPriority asset type rather
                    // than a workitem type.
                    IAssetType workitemPriority = _metaModel.GetAssetType("WorkitemPriority");
                    return _endowmentService.Endow(workitemPriority)
                        .With<IBuildAViewModel<string, ReleaseForecastingConfigurationModel>>()
                        .Build(primaryScope);

                // An unrecognized id produces a null body rather than an exception.
                default:
                    return null;
            }
        }
    }
}
