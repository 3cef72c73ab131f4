/*
 * Drives a bulk-edit dialog for several selected work items of one asset type.
 * MultiFieldUpdateDialog reads the selected oids from the context manager's asset list. If those
 * items span more than one scheme, it stops early; otherwise it builds a model holding the
 * editable fields and URLs back to GetPickerOptions and UpdateFields. The dialog later posts the
 * chosen field values, together with the comma-joined oid tokens, to UpdateFields, which rebuilds
 * the oid set and hands everything to the update service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ElviRa.Meta;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    public class MultiFieldUpdateController : IceNineController
    {
        private readonly IMultiFieldUpdateService _multiFieldUpdateService;
        private readonly IUrlHelper _urlHelper;
        private readonly IUrlResolver _urlResolver;
        private readonly IContextManager _contextManager;
        private readonly IMetaModel _metaModel;
        private readonly ILocalizer _localizer;

        public MultiFieldUpdateController(
            IMultiFieldUpdateService multiFieldUpdateService,
            IUrlHelper urlHelper,
            IUrlResolver urlResolver,
            IContextManager contextManager,
            IMetaModel metaModel,
            ILocalizer localizer)
        {
            _multiFieldUpdateService = multiFieldUpdateService;
            _urlHelper = urlHelper;
            _urlResolver = urlResolver;
            _contextManager = contextManager;
            _metaModel = metaModel;
            _localizer = localizer;

        }

        [EstablishAssetListContext("assetListContext")]
        public ActionResult MultiFieldUpdateDialog(string workitemType)
        {
            var allSameScheme = _multiFieldUpdateService.AreWorkitemsInSameScheme(_contextManager.AssetListContext);
            // If the items are not all in one scheme, the unavailable view is returned and no
            // model is built.
            if (!allSameScheme)
            {
                return View("multiFieldUpdateUnavailable");
            }

            var model = new MultiFieldUpdateViewModel
            {
                PickerOptionsUrl = _urlHelper.Action("GetPickerOptions", "MultiFieldUpdate"),
                TagSearchApiUrl = _urlResolver.TagSearchApi(null),
                UpdateFieldsUrl = _urlHelper.Action("UpdateFields", "MultiFieldUpdate", new { workitemType }),
                Attributes = _multiFieldUpdateService.GetAllEditableFields(_metaModel.GetAssetType(workitemType))
            };

            // Tokens are joined with commas, so oids with tokens A and B give "A,B"; UpdateFields
            // receives this string as selectedAssets and parses it back into an OidCollection.
            model.SelectedAssets = String.Join(",", _contextManager.AssetListContext.Select(oid => oid.Token));

            // Only PrimaryWorkitem and Epic get profile paths; for any other type both paths stay
            // unset.
            if (workitemType == "PrimaryWorkitem")
            {
                model.ItemsProfilePath = "//Widgets/Popups/MultiFieldUpdatePrimaryWorkitems/Items";
                model.NonEffectedItemsProfilePath = "//Widgets/Popups/MultiFieldUpdatePrimaryWorkitems/NonEffectedItems";
            }
            else if (workitemType == "Epic")
            {
                model.ItemsProfilePath = "//Widgets/Popups/MultiFieldUpdateEpics/Items";
                model.NonEffectedItemsProfilePath = "//Widgets/Popups/MultiFieldUpdateEpics/NonEffectedItems";
            }

            return View("multiFieldUpdateDialog", model);
        }

        public ActionResult GetPickerOptions(string token, string find = null)
        {
            var pickerOptions = _multiFieldUpdateService.GetPickerOptions(token, find);
            return new JsonNetResult(pickerOptions);
        }

        [HttpPost]
        public void UpdateFields(string workitemType, IDictionary<string, string[]> attributes, string selectedAssets)
        {
            _multiFieldUpdateService.UpdateFields(_metaModel.GetAssetType(workitemType), attributes, new OidCollection(selectedAssets, _metaModel));
        }

    }
}
