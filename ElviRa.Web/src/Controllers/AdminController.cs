/*
 * Serves the administrator configuration area. Both class attributes require an authorized user
 * holding the "ManageConfig" privilege. Most actions just render views. ResetAppDomain tests and
 * publishes the meta model before restarting the application. The terminology actions read,
 * export, import and edit localization overrides. Every write builds one Batch of statements from
 * _localizationOverrideService, runs it under a lock on _dataStore, and then refreshes
 * _refreshingLocalizer so the new text takes effect.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Mvc;
using ElviRa.Data;
using ElviRa.Shared;
using ElviRa.Web.Framework;
using ElviRa.Relational;
using ElviRa.Web.Helpers;
using ElviRa.Web.Util;
using ElviRa.Licensing;
using ElviRa.Licensing.Managers;
using ElviRa.Localization;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.Models;
using ElviRa.Web.Util.Localization;
using ServiceLocator = ElviRa.ServiceLocator.Locator;
using Newtonsoft.Json;

namespace ElviRa.Web.Controllers {
    [RequiredAuthorization(AuthorizationType.MustBeAuthorized, Order = 0)]
    [RequiresPrivilege(new string[] { "ManageConfig" }, Order = 1)]
    public class AdminController : IceNineController {

        // Import splits uploads only on CRLF, so a bare LF stays inside a line.
        private static readonly string[] EOL = { "\r\n" };

        private readonly IUrlHelper _urlHelper;
        private readonly IDataStore _dataStore;
        private readonly IRefreshingLocalizer _refreshingLocalizer;
        private readonly ILocalizer _localizer;
        private readonly ILocalizationOverrideService _localizationOverrideService;
        private readonly IApplicationSettings _appSettings;

        public AdminController(IUrlHelper urlHelper, IDataStore dataStore, IRefreshingLocalizer refreshingLocalizer, ILocalizer localizer, ILocalizationOverrideService localizationOverrideService, IApplicationSettings appSettings) {
            _urlHelper = urlHelper;
            _dataStore = dataStore;
            _refreshingLocalizer = refreshingLocalizer;
            _localizer = localizer;
            _localizationOverrideService = localizationOverrideService;
            _appSettings = appSettings;
        }

        // The license edition is passed to the overview partial under the "editionView" key.
        public PartialViewResult Overview() {
            ViewData["editionView"] = LicensingSettings.GetConfigurationValue(ConfigurationKey.Edition);
            return PartialView("overview");
        }

        public ViewResult CustomFields() {
            return View();
        }

        public ViewResult CustomListTypes() {
            return View();
        }

        [HttpPost, HandleMetaLoadError]
        public ActionResult ResetAppDomain() {
            // If Test throws, Publish and the unload are never reached, and HandleMetaLoadError
            // can replace the error message. HttpRuntime.UnloadAppDomain makes ASP.NET restart the
            // application, so the published model is loaded afresh.
            ServiceLocator.Locator.Resolve<IMetaModelTester>().Test();
            ServiceLocator.Locator.Resolve<IMetaPublisher>().Publish();
            HttpRuntime.UnloadAppDomain();
            return Json(new { });
        }

        public ViewResult Terminology(string culture = null) {
            // A null culture falls back to the request's UI culture. An unknown culture name makes
            // GetCultureInfo throw CultureNotFoundException.
            CultureInfo cultureInfo = culture != null ? CultureInfo.GetCultureInfo(culture) : CultureInfo.CurrentUICulture;
            var languageTag = cultureInfo.IetfLanguageTag;
            // Setting the base culture makes this localizer resolve the chosen culture's text
            // without overrides, and that text fills DefaultOverrides.
            var noOverrideLocalizer = ServiceLocator.Locator.Resolve<NoOverrideLocalizer>();
            noOverrideLocalizer.BaseCultureInfo = cultureInfo;
            // Quality suffixes are stripped, so "fr-CA;q=0.8" becomes "fr-CA". Entries with no
            // ';', or with ';' at index 0, are kept as they are.
            var userLanguages =
                (Request.UserLanguages ?? new string[0]).Select(
                    lang => lang.IndexOf(';') > 0 ? lang.Substring(0, lang.IndexOf(';')) : lang);
            var viewModel = new TerminologyOverridesViewModel {
                OverridesByLocalizationKey = _localizationOverrideService.GetOverrides(languageTag),
                DefaultOverrides = _localizationOverrideService.GetOverrides("en").Keys.ToDictionary(key => key, key => noOverrideLocalizer.Resolve(key)),
                UserLanaguages = userLanguages,
                Culture = languageTag,
                ConfiguredCultures = _localizationOverrideService.GetConfiguredCultures(),
                HasCustomColumns = Global.ColumnManager.GetAllColumns().SelectMany(column => column.Selection)
                    .SelectMany(columnTerm => columnTerm.Selection)
                    .Where(attributeDefinition => !attributeDefinition.IsCanned)
                    .Any(),
                CurrentMethodology = _appSettings.Methodology(),
                Localizations = new List<string>() {
                    "SystemName",
                    "NonSystemName",
                    "Plural'NonSystemName",
                    "Menu'Admin'Configuration'Terminology",
                    "Error'Terminology'Override'Exists",
                    "Button'Save",
                    "Button'Cancel",
                    "Label'Configuration'Terminology'Languages",
                    "Label'Configuration'Terminology'CustomColumn'Explanation",
                    "Label'Configuration'Terminology'Import",
                    "Label'Configuration'Terminology'Export"
                }.ToDictionary(key => key, key => _localizer.Resolve(key)),
                Urls = new Dictionary<string, string>() {
                    {"update", _urlHelper.Action("UpdateTerminology", "Admin")},
                    {"export", _urlHelper.Action("ExportTerminology", "Admin")},
                    {"import", _urlHelper.Action("ImportTerminology", "Admin")},
                }
            };

            return View("Terminology", viewModel);
        }

        [HttpGet]
        public FileContentResult ExportTerminology() {
            // All Localization rows for every language are read, with the columns in the order
            // Language, Key, Value that import expects.
            var query = new PagedSelectStatement();
            var from = query.From("Localization");
            query.Select(from["Language"]);
            query.Select(from["Key"]);
            query.Select(from["Value"]);
            var batch = new Batch {Statements = {query}};
            // Locking the store instance makes concurrent requests run their Execute calls on it
            // one at a time.
            lock(_dataStore) {
                _dataStore.Execute(batch);
            }
            // Rows with a null or whitespace-only Value are dropped, and a null Language becomes
            // an empty field. Fields are joined with bare commas and no quoting, so a value that
            // contains a comma gives a line with more than three fields.
            var data = query.Result.Rows.Cast<DataRow>()
                .Where(entry => entry["Value"] != null && entry["Value"].ToString().Trim() != "")
                .Aggregate("", (total, current) => total + DisableExcelFormulaExecution(current["Language"]?.ToString() ?? "") + "," + DisableExcelFormulaExecution(current["Key"].ToString()) + "," + DisableExcelFormulaExecution(current["Value"].ToString()) + Environment.NewLine);
            return File(new UTF8Encoding().GetBytes(data), "text/csv", "Terminology.csv");
        }

        // Prefixes a backtick when the text starts with "=", so "=SUM(A1)" is written as
        // "`=SUM(A1)". No other leading character is changed.
        private string DisableExcelFormulaExecution(string input)
        {
            if (input.StartsWithOrdinal("="))
            {
                input = "`" + input;
            }
            return input;
        }

        // An invalid model returns 415 before the stream is read. Nothing is written in that case.
        public HttpStatusCodeResult ImportTerminology(TerminologyUploadModel upload) {
            if(!ModelState.IsValid) {
                return new HttpStatusCodeResult(HttpStatusCode.UnsupportedMediaType);
            }
            var reader = new StreamReader(upload.file.InputStream);
            var rawFile = reader.ReadToEnd();
            var batch = new Batch();
            foreach (var lines in rawFile.Split(EOL, StringSplitOptions.RemoveEmptyEntries)) {
                var keyValuePair = lines.Split(',');
                // Only lines with exactly three fields (language, key, value) become upserts. Any
                // other line is skipped without error.
                if (keyValuePair.Length == 3) {
                    batch.Statements.Add(_localizationOverrideService.UpsertOverrideStatement(keyValuePair[0], keyValuePair[1], keyValuePair[2]));
                }
            }
            lock(_dataStore) {
                _dataStore.Execute(batch);
            }
            // The refresh comes after the batch has run, so the localizer reloads the values just
            // stored.
            _refreshingLocalizer.Refresh();
            return new HttpStatusCodeResult(HttpStatusCode.OK);
        }

        [HttpPost]
        public void UpdateTerminology(string values) {
            // The values field is a JSON list of string lists, such as
            // [["UPSERT","en","Key","Text"],["DELETE","en","Key"]].
            var commands = JsonConvert.DeserializeObject<List<List<string>>>(values);

            var statements = new Batch();

            foreach (var command in commands) {
                // Unrecognised verbs are ignored. A list shorter than its verb needs throws
                // ArgumentOutOfRangeException before anything is executed.
                switch (command[0]) {
                        case "UPSERT":
                            statements.Statements.Add(_localizationOverrideService.UpsertOverrideStatement(command[1], command[2], command[3]));
                            break;
                        case "DELETE":
                            statements.Statements.Add(_localizationOverrideService.DeleteOverrideStatement(command[1], command[2]));
                            break;
                }
            }

            lock(_dataStore) {
                _dataStore.Execute(statements);
            }
            _refreshingLocalizer.Refresh();
        }

        [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
        [Serializable]
        private class HandleMetaLoadErrorAttribute : FilterAttribute, IExceptionFilter {
            /// <summary>
            /// The message is changed only when an earlier step has already set an ExceptionResult
            /// and the exception is a MetaLoadException. It then becomes the localized
            /// "CustomAttribute'TestMetaFailed" text, and every other case is left untouched.
            /// </summary>
            public void OnException(ExceptionContext context) {
                var result = context.Result as ExceptionResult;
                if(result != null && context.Exception is MetaLoadException)
                    result.ErrorMessage = exception => ServiceLocator.Locator.Resolve<ILocalizerResolver>().Resolve("CustomAttribute'TestMetaFailed");
            }
        }

        public ActionResult Ideas() {
            return View();
        }

        public ActionResult IdeasSecurity()
        {
            return View();
        }
    }
}
