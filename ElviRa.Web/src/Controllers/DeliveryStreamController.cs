/*
 * Configures and invokes external actions against a remote instance described in the global
 * Delivery Insights configuration. Admin and SaveEnabled read and update that configuration, and
 * ExternalActionInvocations returns a page of recorded invocations as view models.
 * ExternalActionInvoke records an invocation and adds its oid to the target URL and payload. It
 * then posts the payload with a token header and stores either the response or the failure on the
 * same record. InvocationDetails supplies the script and style paths and the action content for a
 * details view.
 */
namespace ElviRa.Web.Controllers
{
    using System;
    using System.Linq;
    using System.Web.Mvc;
    using RestSharp;
    using ElviRa.Integrations.DeliveryInsights;
    using ElviRa.ServiceLocator;
    using ElviRa.Utility;
    using ElviRa.Web.DomainServices.DeliveryStream;
    using ElviRa.Web.Framework;
    using ElviRa.Web.Helpers;
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.DeliveryStream;
    using ElviRa.Web.ModelBuilders;
    using ElviRa.Web.Util;

    public class DeliveryStreamController : IceNineController
    {
        private readonly IDeliveryStreamService _deliveryStreamService;
        private readonly IExternalActionUrlGenerator _externalActionUrlGenerator;
        private readonly IExternalActionRemoteStatus _externalActionRemoteStatus;
        private readonly IRestClientBuilder _restClientBuilder;
        private readonly IUrlHelper _urlHelper;
        private readonly IDeliveryInsightsConfigStorage _configStorage;
        private readonly ILocalizer _localizer;
        private readonly IEndowObjects _endowmentService;
        private readonly IUrlResolver _urlResolver;
        private readonly IExternalActionInvocationResultCreator _externalActionInvocationResultCreator;
        private readonly IExternalActionRemoteInvocationModelBuilder _externalActionRemoteInvocationModelBuilder;

        public DeliveryStreamController(
            IDeliveryInsightsConfigStorage configStorage,
            IDeliveryStreamService deliveryStreamService,
            IExternalActionRemoteStatus externalActionRemoteStatus,
            IRestClientBuilder restClientBuilder,
            IUrlHelper urlHelper,
            ILocalizer localizer,
            IEndowObjects endowmentService,
            IUrlResolver urlResolver,
            IExternalActionUrlGenerator externalActionUrlGenerator,
            IExternalActionInvocationResultCreator externalActionInvocationResultCreator,
            IExternalActionRemoteInvocationModelBuilder externalActionRemoteInvocationModelBuilder)

        {
            _configStorage = configStorage;
            _deliveryStreamService = deliveryStreamService;
            _externalActionUrlGenerator = externalActionUrlGenerator;
            _externalActionRemoteStatus = externalActionRemoteStatus;
            _restClientBuilder = restClientBuilder;
            _urlHelper = urlHelper;
            _localizer = localizer;
            _endowmentService = endowmentService;
            _urlResolver = urlResolver;
            _externalActionInvocationResultCreator = externalActionInvocationResultCreator;
            _externalActionRemoteInvocationModelBuilder = externalActionRemoteInvocationModelBuilder;
        }

        /// <summary>
        /// Localization tags sent to the Admin view. Each tag is both the dictionary key and the
        /// tag it is resolved from, so a repeated tag would make ToDictionary throw.
        /// </summary>
        private static readonly string[] _localizationTags =
        {
            "Button'OK",
            "Button'Save",
            "Button'Cancel",
            "Continuum'Save'To'Global'Config'Failed",
            "Continuum'Save'To'Global'Config'Succeeded",
            "DeliveryStream'Configure'Continuum",
        };

        /// <summary>
        /// Passes an anonymous model holding the SaveEnabled URL, the current global config, and
        /// the resolved localizations under the name deliveryStreamConfig.
        /// </summary>
        public ViewResult Admin()
        {
            var model = new
            {
                saveEnabledEndpoint = _urlHelper.Action("SaveEnabled", "DeliveryStream"),
                config = _configStorage.GetGlobalConfig(),
                localization = new LocalizationModel
                {
                    name = "deliveryStreamConfig",
                    localizations = _localizationTags.ToDictionary(k => k,
                        v => _localizer.Resolve(v))
                }
            };

            return View("Admin", model);
        }

        /// <summary>
        /// A read-modify-write of the global config: only IsEnabled changes, and the other settings
        /// are saved back as they were read.
        /// </summary>
        public void SaveEnabled(bool isEnabled)
        {
            DeliveryInsightsConfigDTO config = _configStorage.GetGlobalConfig();
            config.IsEnabled = isEnabled;

            _configStorage.Save(config);
        }

        /// <summary>
        /// The Select is deferred, so each invocation is built into a view model only when the JSON
        /// result is serialized.
        /// </summary>
        public JsonResult ExternalActionInvocations(string externalActionOid, string triggeringAssetOid, int page)
        {
            var externalActionInvocationPage = _deliveryStreamService.GetExternalInvocationsForAsset(externalActionOid, triggeringAssetOid, page)
                .Select(externalActionInvocation => _endowmentService.Endow(externalActionInvocation)
                    .With<IBuildAViewModel<ExternalActionInvocationViewModel>>().Build());

            return Json(externalActionInvocationPage);
        }

        public JsonResult ExternalActionInvoke(string externalActionOid, string triggeringAssetOid)
        {
            var config = _configStorage.GetGlobalConfig();
            // When the integration is unavailable, the method returns a failure status and a
            // localized message without recording an invocation or contacting the remote side.
            if (!config.IsAvailable)
            {
                return Json(new
                {
                    response = string.Empty,
                    status = new FailureStatus(),
                    errorMessage = _localizer.Resolve("DeliveryStream'Unavailable")
                });
            }

            var externalActionInvocationModel = _deliveryStreamService.GetTriggeredModel(externalActionOid, triggeringAssetOid);
            // The part after the first colon of TriggerType is parsed as an integer; for example,
            // "x:4" gives 4. A value with no colon throws IndexOutOfRangeException, and a
            // non-numeric part throws FormatException. Both happen outside the try below.
            int triggerType = Convert.ToInt32(externalActionInvocationModel.ExternalAction.TriggerType.Split(':')[1]);
            var url = _externalActionUrlGenerator
                .GenerateUrl(config.ContinuumInstanceUrl, triggerType, externalActionInvocationModel.ExternalAction.Payload);

            // The payload is stamped with the current UTC time and serialized here for the first
            // stored record.
            var payload = new ExternalActionInvocationPayload(externalActionInvocationModel, externalActionOid, triggeringAssetOid, DateTime.UtcNow);
            var request = new RestRequest(string.Empty);
            var payloadJson = payload.ToString();
            // The token from the global config goes in the Authorization header as "Token "
            // followed by the value.
            request.AddHeader("Authorization", "Token " + config.ContinuumInstanceToken);

            // The invocation is saved before the request so that it gets an oid. The URL and
            // payload links below need that oid, and it does not exist earlier.
            var externalActionInvocationOid = _deliveryStreamService
                .SaveNewExternalActionInvocation(externalActionOid, triggeringAssetOid, url, payloadJson);

            var queryParams = new[] { "externalActionInvocationOid", externalActionInvocationOid };

            // Adds the invocation oid as a query parameter. The payload links then get the oid and
            // the payload is serialized again, and only this second JSON becomes the request body
            // and the updated record.
            url = _externalActionUrlGenerator.AddQueryParams(url, triggerType, queryParams);
            payload.UpdateCustomPayloadLinks(externalActionInvocationOid);
            payloadJson = payload.ToString();
            request.AddParameter("application/json", payloadJson, ParameterType.RequestBody);

            _deliveryStreamService
                .UpdateExternalActionInvocationWithLinksUpdated(externalActionInvocationOid, url, payloadJson);

            try
            {
                const int timeout = 3 * 60 * 1000; // 3 minutes

                // The client is built for the final URL, which already carries the invocation oid.
                IDeliveryStreamRestClient client = _restClientBuilder.CreateClient(url);
                request.Timeout = timeout;
                var response = client.Post(request);

                // RestSharp sets ErrorException for transport failures such as timeouts, and it is
                // rethrown so the catch records the call as failed. An HTTP error status does not
                // set it and goes through the status mapping instead.
                if (response.ErrorException != null)
                {
                    var message = response.ErrorMessage;
                    throw new Exception(message, response.ErrorException);
                }

                // The numeric HTTP status chooses the status category returned to the client.
                IRemoteStatus status = _externalActionRemoteStatus.GetStatusCategory((int)response.StatusCode);

                // Stores the response on the invocation record before the response model is built.
                _deliveryStreamService.UpdateExternalActionInvocationWithResponse(externalActionInvocationOid,
                    _externalActionInvocationResultCreator.ExternalActionInvocationResult(response));

                ExternalActionRemoteInvocationModel model = _externalActionRemoteInvocationModelBuilder.Build(url, request, response);

                return Json(new
                {
                    response = model,
                    status = status,
                    errorMessage = string.Empty
                });
            }
            catch (Exception ex)
            {
                // Any exception in the try, including one from storing or model building, is
                // answered with 503. It is also recorded on the invocation as ServiceUnavailable
                // together with the exception.
                Response.StatusCode = 503;
                _deliveryStreamService.UpdateExternalActionInvocationWithResponse(externalActionInvocationOid,
                    _externalActionInvocationResultCreator
                    .ExternalActionInvocationResult(System.Net.HttpStatusCode.ServiceUnavailable, ex));
                                
                return Json(new
                {
                    response = string.Empty,
                    status = new FailureStatus(),
                    errorMessage = $"Caught the following error when executing request: {ex.Message}"
                });
            }
        }

        public ViewResult InvocationDetails(string triggeringAssetOid)
        {
            // Script and stylesheet paths for the InvocationDetails view.
            ViewData["highlightUrl"] = PathHelpers.JSPath("highlight.js");
            ViewData["highlightCssUrl"] = PathHelpers.CssPath("deliveryStream/idea.css");
            ViewData["angularHighlightUrl"] = PathHelpers.JSPath("jslibs/angular-highlightjs.js");
            ViewData["bootstrapUrl"] = PathHelpers.JSPath("deliverystream/js/bootstrap.min.js");
            ViewData["bootstrapCssUrl"] = PathHelpers.CssPath("deliveryStream/bootstrap.min.css");
            ViewData["invocationDetailsCssUrl"] = PathHelpers.CssPath("deliveryStream/invocationDetails.css");

            // ResourceUrl points at a script under deliverystream/js, and AssetType is the token
            // of the type parsed from triggeringAssetOid by Helper.ToOid. ActionMessage is left
            // null.
            var deliveryStreamActionContent =
                new DeliveryStreamActionContent(_urlResolver, _localizer)
                {
                    ResourceUrl = PathHelpers.JSPath("deliverystream/js/foo.js"),
                    AssetType = Helper.ToOid(triggeringAssetOid).AssetType.Token,
                    ElementId = "deliverystreaminvocationdetails",
                    ActionMessage = null
                };
            ViewData["deliveryStreamActionContent"] = deliveryStreamActionContent;

            return View("InvocationDetails");
        }
    }
}
