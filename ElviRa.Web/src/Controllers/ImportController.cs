/*
 * Handles spreadsheet uploads of assets and the setup of the time windows in which such uploads
 * are allowed. Import first checks the current local time against the saved windows. It then
 * gathers every problem with the upload, such as an empty file or a wrong extension, and only
 * after those pass does it hand the stream to XLSImportTool. Every path ends in either the
 * "Errors" or the "Success" partial view. The two ConfigureWindows actions share one view that
 * always receives the windows as JSON under "windows".
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ElviRa.Meta;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Import;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Import;
using ElviRa.Web.Util;
using ElviRa.Web.Util.Import;
#endregion

namespace ElviRa.Web.Controllers {
    public class ImportController : IceNineController {
        private readonly IMetaModel _metaModel;
        private readonly ILocalizer _localizer;
        private readonly IJsonSerializer _jsonSerializer;
        private readonly IImportService _importService;

        public ImportController(IMetaModel metaModel, ILocalizer localizer, IJsonSerializer jsonSerializer, IImportService importService) {
            _metaModel = metaModel;
            _localizer = localizer;
            _jsonSerializer = jsonSerializer;
            _importService = importService;
        }
        [HttpGet]
        public PartialViewResult ImportDialog()
        {
            return PartialView();
        }

        [HandleServiceUnavailableError]
		public ActionResult Import(HttpPostedFileBase file) {
            // A closed window is raised as ServiceUnavailableException carrying a resource key
            // rather than returned as a view, and it is checked before the file is even looked at.
            if (!_importService.WindowOpen(_metaModel.LocalNow)) {
                throw new ServiceUnavailableException("ImportPage'ImportWindowClosed");
            }
			XLSImportStatus outcome = new XLSImportStatus();
            // Both checks always run, so an empty file with a wrong extension reports two errors;
            // the empty-file resource key has the file name appended to it.
            if (file.ContentLength == 0) {
                outcome.AddError(_localizer.Resolve("Title'EmptyFile'" + file.FileName));
            }
			if (!file.FileName.EndsWithIgnoringCase(".xls") && !file.FileName.EndsWithIgnoringCase(".xlsx")) {
				outcome.AddError(_localizer.Resolve("Title'UnsupportedFormat"));
			}

			if (outcome.Errors.Count > 0) {
				return Errors(outcome);
			}

            // The tool is built from Global.Services and Global.MetaModel, not from the injected
            // fields of this controller.
            XLSImportTool tool = new XLSImportTool(file.FileName, new ImportAttributeModifier(), Global.Services, Global.MetaModel);
			XLSImportStatus importStatus = tool.Import(file.InputStream);

			if (importStatus.Errors.Count > 0) {
				return Errors(importStatus);
			}

			return Success(importStatus);
        }

		private PartialViewResult Errors(XLSImportStatus importStatus) {
			IList<XLSImportError> importErrors = importStatus.Errors;

			PartialViewResult errorResult = PartialView("Errors");
			errorResult.ViewData["errors"] = importErrors;

			return errorResult;
		}

		private PartialViewResult Success(XLSImportStatus importStatus) {
			PartialViewResult successResult = PartialView("Success");
			successResult.ViewData["summary"] = BuildSuccessViewModel(importStatus);

			return successResult;
		}
        
		private ImportSuccessModel BuildSuccessViewModel(XLSImportStatus status) {
			bool hasAnySaves = status.TotalSaved() > 0;
			// Only asset types with at least one saved item are listed, and the total is their
			// sum: 3 of one type and 2 of another give ImportTotalCount 5. HasAnySaves uses the
			// overall TotalSaved() instead.
			List<IAssetType> assetTypes = _metaModel.GetAllAssetTypes().Cast<IAssetType>().Where(x => status.TotalSaved(x) > 0).ToList();
			ImportSuccessModel summary = new ImportSuccessModel {
				HasAnySaves = hasAnySaves,
				ImportTotalCount = assetTypes.Sum(x => status.TotalSaved(x))
			};
			foreach (IAssetType assetType in assetTypes) {
				summary.AssetsImported.Add(new ImportAssetSummary { Count = status.TotalSaved(assetType), AssetType = _localizer.Resolve(assetType.DisplayName)});
			}

		    return summary;
		}

        [HttpGet]
        public ActionResult ConfigureWindows() {
            ViewData["windows"] = _jsonSerializer.Serialize(_importService.LoadWindows(), JsonSerializerStyle.ImportStyle);
            return View();
        }
        
        [HttpPost]
        public ActionResult ConfigureWindows(IEnumerable<ImportWindow> importWindows) {
            // The normalized windows are serialized before validation, so the view shows them
            // again even when validation fails and nothing is saved.
            importWindows = _importService.Normalize(importWindows);
            ViewData["windows"] = _jsonSerializer.Serialize(importWindows, JsonSerializerStyle.ImportStyle);
            string errorMessage;
            if(!_importService.ValidateWindows(importWindows, out errorMessage)) {
                ViewData["errors"] = errorMessage;
            } else {
                _importService.SaveWindows(importWindows);
                ViewData["message"] = _localizer.Resolve("Admin'ImportWindows'Updated");
            }
            return View();
        }
    }
}
