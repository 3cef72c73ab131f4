/*
 * Administers the global DeliveryInsights connection. Admin renders a model holding action URLs,
 * localized strings and the current global config. Each write action reads the global config,
 * changes some fields and saves the whole object, so untouched fields keep their stored values.
 * Saving an instance needs both a URL and a non-blank token; a reset clears the URL, the token and
 * every flag; SaveEnabled changes only IsEnabled.
 */
using System.Linq;
using System.Web.Mvc;
using ElviRa.Integrations.DeliveryInsights;
using ElviRa.Utility;
using ElviRa.Web.Framework;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    public class DeliveryInsightsController : IceNineController
    {
        private readonly IUrlHelper _urlHelper;
        private readonly IDeliveryInsightsConfigStorage _configStorage;
        private readonly ILocalizer _localizer;

        /// <summary>
        /// These tags are resolved through the localizer on each Admin request and passed to the
        /// view in a dictionary keyed by the tag itself, so a tag added here reaches the view under
        /// that same key.
        /// </summary>
        private static readonly string[] _localizationTags =
            {
                "Button'OK",
                "Button'Save",
                "Button'Reset",
                "Button'Cancel",
                "DeliveryInsights'Error'Header",
                "DeliveryInsights'Form'Description",
                "DeliveryInsights'Form'Header",
                "DeliveryInsights'Save'To'Global'Config'Failed",
                "DeliveryInsights'Save'To'Global'Config'Succeeded",
                "DeliveryInsights'Success'Header",
                "DeliveryInsights'Token'Label",
                "DeliveryInsights'Url'Label",
                "DeliveryInsights'Validate'Instance'Save'Failed",
                "DeliveryInsights'Reset'Global'Config'Confirm",
                "DeliveryInsights'Reset'Header",
                "DeliveryInsights'Reset'Error",
                "CheckBox'Manage'DeliveryInsights"
            };

        public DeliveryInsightsController(
            IDeliveryInsightsConfigStorage configStorage,
            IUrlHelper urlHelper,
            ILocalizer localizer)
        {
            _configStorage = configStorage;
            _urlHelper = urlHelper;
            _localizer = localizer;
        }

        public ViewResult Admin()
        {
            var model = new
            {
                urls = new
                {
                    saveUrl = _urlHelper.Action("SaveDeliveryInsightsInstance", "DeliveryInsights"),
                    saveEnabledUrl = _urlHelper.Action("SaveEnabled", "DeliveryInsights"),
                    saveFormUrl = _urlHelper.Action("SaveDeliveryInsightsInstanceForm", "DeliveryInsights"),
                    resetUrl = _urlHelper.Action("ResetDeliveryInsightsInstance", "DeliveryInsights")
                },
                localization = new LocalizationModel
                {
                    name = "deliveryInsightsConfig",
                    localizations = _localizationTags.ToDictionary(k => k, k => _localizer.Resolve(k))
                },
                config = _configStorage.GetGlobalConfig()
            };

            return View("Admin", model);
        }

        [HttpPost]
        [RequiresPrivilege(new[] { "ManageConfig" }, Order = 1)]
        public JsonResult SaveDeliveryInsightsInstance(
            Url instanceUrl,
            string token,
            bool canManageDeliveryInsights)
        {
            // The status travels in the JSON body, not in the HTTP status, so a rejected request
            // still returns HTTP 200 with the body 400.
            if (!instanceUrl.HasValue || string.IsNullOrWhiteSpace(token))
            {
                return Json(400);
            }

            SaveDeliveryInsightsInstanceForm(instanceUrl, token, canManageDeliveryInsights);

            return Json(200);
        }

        [HttpPost]
        [RequiresPrivilege(new[] { "ManageConfig" }, Order = 1)]
        public JsonResult ResetDeliveryInsightsInstance()
        {
            var newConfig = _configStorage.GetGlobalConfig();
            // A reset also turns IsEnabled off, which the instance save never touches.
            newConfig.ContinuumInstanceUrl = default(Url);
            newConfig.ContinuumInstanceToken = "";
            newConfig.IsValid = false;
            newConfig.IsEnabled = false;
            newConfig.CanManageDeliveryInsights = false;
            _configStorage.Save(newConfig);

            return Json(200);
        }

        [HttpPost]
        [RequiresPrivilege(new[] { "ManageConfig" }, Order = 1)]
        public void SaveEnabled(bool isEnabled)
        {
            var data = _configStorage.GetGlobalConfig();
            data.IsEnabled = isEnabled;
            _configStorage.Save(data);
        }

        private void SaveDeliveryInsightsInstanceForm(
            Url url,
            string token,
            bool canManageDeliveryInsights)
        {
            var newConfig = _configStorage.GetGlobalConfig();
            newConfig.ContinuumInstanceUrl = url;
            newConfig.ContinuumInstanceToken = token;
            // IsValid is set from the inputs alone, and IsEnabled keeps its stored value, so
            // saving an instance does not switch it on; SaveEnabled does that.
            newConfig.IsValid = true;
            newConfig.CanManageDeliveryInsights = canManageDeliveryInsights;

            _configStorage.Save(newConfig);
        }
    }
}
