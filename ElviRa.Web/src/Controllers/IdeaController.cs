/*
 * Serves the idea asset pages and the administration screens for idea notification e-mails and
 * image storage. Category editing and the voter list go through IIdeasService. Every notification
 * and storage action builds a new InnovationsConnector from the configured URL and passes the
 * configured Secret with each call. Each settings area follows the same pattern: a GET renders the
 * current values read from the connector, and a POST writes new values back. A reset endpoint
 * clears the template remotely and then reads it again, so the JSON it returns shows the state
 * after the reset.
 */
using ElviRa.Domain.Ideas;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using System.Web.Mvc;

namespace ElviRa.Web.Controllers
{
    /// <summary>
    /// AssetController supplies _modelBuilder, CreateCommonViewData and ViewWithAppropriateLayout,
    /// which the voters tab uses.
    /// </summary>
    public class IdeaController : AssetController<IdeaModelBuilder>
    {
        private readonly IIdeasService _ideasService;
        /// <summary>
        /// Holds the connector URL and the Secret that is handed to every connector call below.
        /// </summary>
        private readonly IdeasConfig _ideasConfig;
        private readonly ILocalizer _localizer;

        public IdeaController(IAssetRecoveryService assetRecoveryService, IdeaModelBuilder modelBuilder, IDatabase database, IIdeasService ideasService, IdeasConfig ideasConfig, ILocalizer localizer)
            : base(assetRecoveryService, modelBuilder, database)
        {
            _ideasService = ideasService;
            _ideasConfig = ideasConfig;
            _localizer = localizer;
        }

        /// <summary>
        /// A new connector is created on each call, so no connector instance is shared between
        /// actions or requests.
        /// </summary>
        public InnovationsConnector GetInnovationsConnector()
        {
            return new InnovationsConnector(_ideasConfig.Url);
        }

        public PartialViewResult EditCategory(string ideaOid)
        {
            // The view model is built from the idea together with the categories the service
            // reports as valid for it, for use in the partial view.
            var model = new IdeaEditCategoryViewModel(_ideasService.GetIdeaWithValidCategories(ideaOid));
            return PartialView("EditCategory", model);
        }

        /// <summary>
        /// Returns no content; the only result is the category change made by the service.
        /// </summary>
        public void UpdateCategory(string ideaOid, long categoryId)
        {
            _ideasService.UpdateCategory(ideaOid, categoryId);
        }

        [HttpGet]
        public ActionResult VotersTab(string oidToken)
        {
            // Takes the number after the first colon in the token, so "Idea:1234" gives 1234. A
            // token with no colon, or with a non-numeric second part, throws here before any view
            // data is set.
            var ideaId = int.Parse(oidToken.Split(':')[1]);
            // Passes the tab's own URL, built from the same oidToken, to the shared asset view
            // data.
            CreateCommonViewData(oidToken, Url.Action("VotersTab", new { oidToken }));
            ViewData["voters"] = _ideasService.RetrieveIdeaVoters(ideaId);
            ViewData["assetSummary"] = _modelBuilder.Summary(oidToken);
            return ViewWithAppropriateLayout("voters");
        }

        #region StatusChangeNotification

        [HttpGet]
        public ActionResult EditStatusChangeNotification()
        {
            // Values are read from the remote service on every request and are not cached.
            var statusChangeValues = GetStatusChangeValues();
            var view = View();
            view.ViewData["statusChangeEmail"] = statusChangeValues;
            return view;
        }

        [HttpPost]
        public void UpdateStatusChangeNotification(string subject, string status, string follow, string optout)
        {
            var ideasConnector = GetInnovationsConnector();
            // The connector takes follow before status, so the request values are passed as
            // subject, follow, status, optout to match its signature.
            ideasConnector.SetStatusChangeNotificationEmail(_ideasConfig.Secret, subject, follow, status, optout);
        }

        [HttpGet]
        public JsonResult ResetStatusChangeNotification()
        {
            // The reset has to run before the read so that the returned JSON holds the values left
            // after the reset rather than the old ones.
            ResetStatusChangeNotificationEmailTemplate();
            var statusChangeValues = GetStatusChangeValues();
            return Json(statusChangeValues, JsonRequestBehavior.AllowGet);
        }

        private StatusChangeNotificationTemplateViewModel GetStatusChangeValues()
        {
            var ideasConnector = GetInnovationsConnector();
            // Each label is cast directly to string from the named key in the connector's result.
            var result = ideasConnector.GetStatusChangeNotificationEmail(_ideasConfig.Secret);
            var statusChangeValues = new StatusChangeNotificationTemplateViewModel
            {
                Subject = (string) result["SubjectText"],
                StatusChange = (string) result["StatusChangeLabelText"],
                Follow = (string) result["FollowLabelText"],
                OptOut = (string) result["OptOutLabelText"]
            };
            return statusChangeValues;
        }

        private void ResetStatusChangeNotificationEmailTemplate()
        {
            var ideasConnector = GetInnovationsConnector();
            ideasConnector.ResetStatusChangeNotificationEmail(_ideasConfig.Secret);
        }

        #endregion StatusChangeNotification

        #region CommentNotification

        [HttpGet]
        public ActionResult EditCommentNotification()
        {
            var commentValues = GetCommentNotificationValues();
            var view = View();
            view.ViewData["commentEmail"] = commentValues;
            return view;
        }

        [HttpPost]
        public void UpdateCommentNotification(string subject, string comment, string follow, string optout)
        {
            var ideasConnector = GetInnovationsConnector();
            // As with status changes, follow goes ahead of comment in the connector's argument
            // order.
            ideasConnector.SetCommentNotificationEmail(_ideasConfig.Secret, subject, follow, comment, optout);
        }

        [HttpGet]
        public JsonResult ResetCommentNotification()
        {
            // Resets first and then reads again, so the client receives the template as it stands
            // after the reset.
            ResetCommentNotificationEmailTemplate();
            var commentValues = GetCommentNotificationValues();
            return Json(commentValues, JsonRequestBehavior.AllowGet);
        }

        private CommentNotificationTemplateViewModel GetCommentNotificationValues()
        {
            var ideasConnector = GetInnovationsConnector();
            var result = ideasConnector.GetCommentNotificationEmail(_ideasConfig.Secret);
            var commentValues = new CommentNotificationTemplateViewModel
            {
                Subject = (string)result["SubjectText"],
                Comment = (string)result["CommentNotificationLabelText"],
                Follow = (string)result["FollowLabelText"],
                OptOut = (string)result["OptOutLabelText"]
            };
            return commentValues;
        }

        private void ResetCommentNotificationEmailTemplate()
        {
            var ideasConnector = GetInnovationsConnector();
            ideasConnector.ResetCommentNotificationEmail(_ideasConfig.Secret);
        }

        #endregion CommentNotification
        #region Storage

        [HttpGet]
        public ActionResult StorageSettings()
        {
            // The storage page combines the values read from the connector with labels resolved on
            // the server.
            var storageSettings = GetStorageConfigValues();
            ViewData["storageSettings"] = storageSettings;
            ViewData["saveStorageConfigUrl"] = Url.Action("SaveStorageConfig");
            // The label keys for the fields match the StorageConfigViewModel property names, such
            // as AccessKey and Bucket, so the view can pair each field with its label by name.
            ViewData["localizations"] = new Dictionary<string, string>
            {
                { "buttonSave", _localizer.Resolve("Button'Save") },
                { "buttonCancel", _localizer.Resolve("Button'Cancel") },
                { "storageConfigTitle", _localizer.Resolve("ConfigureInnovations'Storage'LegendText") },
                { "labelEnabled", _localizer.Resolve("ConfigureInnovations'Storage'Enabled") },
                { "successMessage", _localizer.Resolve("ConfigureInnovations'Storage'SuccessMessage") },
                { "failureMessage", _localizer.Resolve("ConfigureInnovations'Storage'FailureMessage") },
                { "StorageProvider", _localizer.Resolve("ConfigureInnovations'Storage'Provider") },
                { "AccessKey", _localizer.Resolve("ConfigureInnovations'Storage'AccessKey") },
                { "SecretKey", _localizer.Resolve("ConfigureInnovations'Storage'SecretKey") },
                { "Region", _localizer.Resolve("ConfigureInnovations'Storage'Region") },
                { "Bucket", _localizer.Resolve("ConfigureInnovations'Storage'Bucket") },
                { "Expiration", _localizer.Resolve("ConfigureInnovations'Storage'ImageLinkExpiration") }
            };
            return View();
        }

        [HttpPost]
        public void SaveStorageConfig(StorageConfigViewModel configData)
        {
            var ideasConnector = GetInnovationsConnector();
            // The whole view model, including StorageProvider, is serialized to one JSON string
            // and sent in a single call.
            ideasConnector.SaveStorageConfig(_ideasConfig.Secret, JsonConvert.SerializeObject(configData));
        }

        private StorageConfigViewModel GetStorageConfigValues()
        {
            var ideasConnector = GetInnovationsConnector();
            var result = ideasConnector.GetStorageConfig(_ideasConfig.Secret);
            // TryParse plus the flag means "True" or "true" gives true, while a missing key (empty
            // string) or text such as "yes" gives false.
            bool isEnabled;
            // StorageProvider is set to "AWS" whatever the stored config holds; the other fields
            // go through GetConfigValue, so absent keys become empty strings.
            var storageConfig = new StorageConfigViewModel
            {
                IsEnabled = bool.TryParse(GetConfigValue(result, "IsEnabled"), out isEnabled) && isEnabled,
                StorageProvider = "AWS",
                AccessKey = GetConfigValue(result, "AccessKey"),
                SecretKey = GetConfigValue(result, "SecretKey"),
                Region = GetConfigValue(result, "Region"),
                Bucket = GetConfigValue(result, "Bucket"),
                Expiration = GetConfigValue(result, "Expiration")
            };
            return storageConfig;
        }

        private string GetConfigValue(IDictionary config, string key)
        {
            // A missing key yields an empty string instead of an exception; a present value is
            // turned into text with ToString, so non-string values arrive in their text form.
            if (!config.Contains(key))
            {
                return string.Empty;
            }

            return config[key].ToString();
        }

        #endregion Storage
    }
}
