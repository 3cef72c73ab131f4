/*
 * Serves the AJAX endpoints that read and write filter state for a room panel. Resolver-based
 * actions look up a resolver by key on the filter meta, then load or save through it.
 * Config-filter actions delegate to the config filter service. Every state-changing action echoes
 * its inputs back as JSON. Two further actions work from profile XML files: the first lists the
 * element paths of gadgets that carry a NewFilter child, and the second renders one such path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.ConfigFilters;
using ElviRa.Web.Config.Profile;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Renderers;
using ElviRa.Web.Framework;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;
using ElviRa.Web.Util.Filters.Renderers;

namespace ElviRa.Web.Controllers
{
    public class FilterController : IceNineController
    {
        private readonly IConfigFilterService _configFilterService;
        
        /// <summary>
        /// Resolving through the Locator is deferred until the first Value access. That access
        /// happens inside an action body, which runs after the action filters such as
        /// EstablishFilterMetaContext.
        /// </summary>
        private readonly Lazy<IFilterMeta> _filterMeta;
        private readonly UserProfile _userProfile;
        private readonly ILocalizer _localizer;


        public FilterController(IConfigFilterService configFilterService, UserProfile userProfile, ILocalizer localizer)
        {
            _configFilterService = configFilterService;
            _userProfile = userProfile;
            _filterMeta = new Lazy<IFilterMeta>(Locator.Resolve<IFilterMeta>);
            _localizer = localizer;
        }

        [HttpPost]
        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public ActionResult Set(string resolverKey, string value)
        {
            var resolver = _filterMeta.Value.GetResolver(resolverKey);
            resolver.SaveValue(value);

            return Json(new { resolverKey, value});
        }

        [HttpPost]
        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public ActionResult GetFilterItemOptions(string filterItemName, string attributeToken, bool showNone = true)
        {
            // The renderer's type picks the option source. The checks run in order and the first
            // match wins. When the item is not client-renderable, or its renderer matches none of
            // the types, the result is an empty lookupValueInfos list.
            var filterItem = _filterMeta.Value.GetFilterItem(filterItemName, attributeToken);
            var lookupValueInfos = Enumerable.Empty<LookupValueInfo>();
            
            if (filterItem is IClientRenderableFilterItem)
            {
                var encapsulatedFilterItem = (IClientRenderableFilterItem)filterItem;
                IFilterRenderer filterRenderer = encapsulatedFilterItem.Renderer;
                if (filterRenderer is BasicDropDown)
                {
                    BasicDropDown basicDropdown = (BasicDropDown)filterRenderer;
                    // Each dropdown item's Value becomes the option value, and its Key is
                    // localized for display.
                    lookupValueInfos = lookupValueInfos.Concat(
                            ((BasicDropDown)filterRenderer).Items.Select(item => new LookupValueInfo(item.Value,
                                                                                                     _localizer.Resolve(
                                                                                                         item.Key))));
                }
                else if (filterRenderer is AssetType)
                {
                    lookupValueInfos = lookupValueInfos.Concat
                        ((((AssetType) filterRenderer).AssetTypes).Select(
                            assetType =>
                            new LookupValueInfo(assetType.Token, _localizer.Resolve(assetType.DisplayName))));
                }
                else if (filterRenderer is AssetStateDropDown)
                {
                    // State options are passed through as they are: each key becomes the value and
                    // each value becomes the text, with no localization.
                    IEnumerable<LookupValueInfo> states = ((AssetStateDropDown) filterRenderer).Options
                        .Select(keyPair => new LookupValueInfo(keyPair.Key, keyPair.Value));
                    lookupValueInfos = lookupValueInfos.Concat(states);
                }
                else if (filterRenderer is CustomMoreFilter)
                {
                    CustomMoreFilter moreFilter = (CustomMoreFilter)filterRenderer;
                    if (moreFilter.AttributeType == AttributeType.Boolean)
                    {
                        // A Boolean attribute yields two options whose values are "True" and
                        // "False" (Boolean.TrueString and FalseString) and whose labels are
                        // localized.
                        List<LookupValueInfo> lookupValues =
                            new List<LookupValueInfo>
                                {
                                    new LookupValueInfo(Boolean.TrueString, _localizer.Resolve(Boolean.TrueString)),
                                    new LookupValueInfo(Boolean.FalseString, _localizer.Resolve(Boolean.FalseString)),
                                };
                        lookupValueInfos = lookupValueInfos.Concat(lookupValues);
                    }
                    else
                    {
                        // For custom filters the None option is always requested, whatever
                        // showNone is. Only the asset lookup branch below honours showNone.
                        lookupValueInfos = lookupValueInfos.Concat(LookupValueInfo.GetLookupValueInfos(true, moreFilter.Assets, _localizer));
                    }
                }
                else if (filterRenderer is IClientAssetLookupFilterRenderer)
                {
                    IClientAssetLookupFilterRenderer assetLookupRenderer = (IClientAssetLookupFilterRenderer)filterRenderer;
                    AssetList assetList = assetLookupRenderer.RetrieveCachedAssetList();
                    lookupValueInfos = lookupValueInfos.Concat(LookupValueInfo.GetLookupValueInfos(showNone, assetList, _localizer));
                }
            }
            return Json(new { lookupValueInfos });
        }
        
        [HttpPost]
        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public ActionResult SetConfigFilter(string panelId, string profilePath, string attributeToken, object[] value, string operation)
        {
            // The operation string is parsed before the service is called, so an operation the
            // parser rejects stops the action before any update.
            _configFilterService.UpdateConfigFilter(panelId, profilePath, attributeToken, value, FilterOperationParser.Parse(operation));
            return Json(new { attributeToken, value });
        }
        
        [HttpPost]
        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public ActionResult ClearConfigFilter(string panelId, string profilePath, string attributeToken)
        {
            _configFilterService.ClearConfigFilter(panelId, profilePath, attributeToken);
            return Json(new { attributeToken });
        }

        [HttpPost]
        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public ActionResult ClearAllFilters(string panelId, string profilePath)
        {
            // The order matters: the applicators on the profile's query settings are reset first,
            // then the config filters are cleared. The response returns the company applicators as
            // they stand after the reset.
            IQuerySettings querySettings = _userProfile[profilePath].As<IQuerySettings>();
            DomainServices.MyFilterService.RecurseResetFilterApplicators(querySettings);
            _configFilterService.ClearAllConfigFilters(panelId, profilePath);
            return Json(new { querySettings.CompanyFilterApplicators });
        }

        [HttpPost]
        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public ActionResult MultiSet(IDictionary<string, string> resolverValuesByKey)
        {
            // Keys are saved one at a time in dictionary enumeration order. Values saved before a
            // failing key are not undone here.
            foreach (var keyValuePair in resolverValuesByKey)
            {
                var resolver = _filterMeta.Value.GetResolver(keyValuePair.Key);
                resolver.SaveValue(keyValuePair.Value);
            }

            return Json(resolverValuesByKey);
        }

        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public ActionResult Get(string resolverKey)
        {
            var resolver = _filterMeta.Value.GetResolver(resolverKey);
            var value = resolver.LoadCurrentValue();
            // There is no verb attribute, so GET is accepted. AllowGet is needed because MVC's
            // Json refuses GET requests by default.
            return Json(new { resolverKey, value }, JsonRequestBehavior.AllowGet);
        }

        [EstablishRoomContext]
        [EstablishFilterMetaContext("PanelId")]
        public ActionResult MultiGet(string[] resolverKey)
        {
            var filters = new List<object>();

            // The output follows the order of the request array. A key that appears twice produces
            // two entries.
            foreach (var key in resolverKey)
            {
                var resolver = _filterMeta.Value.GetResolver(key);
                var value = resolver.LoadCurrentValue();
                filters.Add(new { resolverKey = key, value });
            }

            return Json(filters, JsonRequestBehavior.AllowGet);
        }

        public ActionResult TestFilteredGadgets()
        {
            // Only files in the application root directory whose names match *profile*.xml are
            // read. Subdirectories are not searched.
            var profilePaths = System.IO.Directory.EnumerateFiles(System.Web.HttpRuntime.AppDomainAppPath, "*profile*.xml")
                .Select(file =>
                {
                    // With XmlResolver set to null, external resources referenced by a file are
                    // not fetched while it loads.
                    var doc = new System.Xml.XmlDocument { XmlResolver = null };
                    doc.Load(file);
                    return doc.DocumentElement;
                })
                .Select(xmlElement => xmlElement.SelectNodes("//*[NewFilter]"))
                .SelectMany(nodes => nodes.Cast<System.Xml.XmlNode>())
                .Select(node =>
                {
                    var names = new Stack<string>();
                    string stubGadgetWidgetTypeName = node.Attributes?["value"]?.Value;
                    // Type.GetType returns null for a name it cannot resolve, so only a value
                    // naming StubGadgetWidget itself switches the walk to the Gadget child. A
                    // missing Gadget child throws.
                    if (stubGadgetWidgetTypeName != null && Type.GetType(stubGadgetWidgetTypeName) == typeof(StubGadgetWidget))
                    {
                        if (node["Gadget"] == null)
                            throw new Exception(string.Format("StubGadgetWidget node {0} is missing a 'Gadget' child.", node));
                        node = node["Gadget"];
                    }

                    // The walk climbs from the node to its ancestors and stops at the document or
                    // at an element named "system", which is left out. A stack yields root-first
                    // order, so a chain system > Panels > MyGadget joins to "Panels/MyGadget".
                    do
                    {
                        names.Push(node.Name);
                        node = node.ParentNode;
                    } while (node != null && node.NodeType != System.Xml.XmlNodeType.Document && node.Name != "system");

                    return string.Join("/", names);
                })
                .OrderOrdinally();

            return View(profilePaths.ToList());
        }

        public ActionResult TestFilteredGadget(string path)
        {
            // The cast selects the View(object model) overload. Without it, the string would be
            // taken as a view name.
            return View((object)path);
        }
    }
}
