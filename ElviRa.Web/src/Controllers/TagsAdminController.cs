/*
 * Builds the data for the two tag administration pages and places it in ViewData["data"] for their
 * views. Each page's data has three parts: the API URLs for the client, initial filter data, and a
 * localization state built from a fixed list of resource keys. Default preloads all tags and the
 * color palette. CustomTag starts in edit mode with an empty tag set and offers the custom fields
 * that can hold tags. The tag service is logged in once, in the constructor, before any action
 * uses it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using ElviRa.Domain;
using ElviRa.Domain.Enumerations;
using ElviRa.Web.Framework;
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    public class TagsAdminController : IceNineController
    {
        private readonly ITagApiService _tagsApiService;
        private readonly IMappedLocalizationsBuilder _localizationsBuilder;


        public TagsAdminController(ITagApiService tagsApiService, IMappedLocalizationsBuilder localizationsBuilder, ISecurity security)
        {
            _tagsApiService = tagsApiService;
            _localizationsBuilder = localizationsBuilder;
            // The login happens during construction, so it is in place for every action on this
            // controller instance.
            _tagsApiService.LogIn(security.Ticket);
        }

        public ViewResult Default()
        {
            var data = new
            {
                urlData = new
                {
                    urls = GetUrls()
                },
                initialFilterData = new
                {
                    initialData = _tagsApiService.GetAllTags(null),
                    colorPalette = TagColorPalette.AllValues()
                },
                LocalizationState = GetLocalizationStateAtom()
            };
            ViewData["data"] = data;
            return View();
        }

        public ViewResult CustomTag()
        {
            var data = new
            {
                urlData = new
                {
                    urls = GetUrls()
                },
                initialFilterData = new
                {
                    accessibleFields = GetCustomTagFields(),
                    initialData = new Dictionary<string, TagResult>(),
                    isEdit = true
                },
                LocalizationState = GetLocalizationStateAtom()
            };
          
            ViewData["data"] = data;
            return View();
        }

        /// <summary>
        /// Maps attribute tokens to display labels for each custom column attribute that is
        /// multi-value text. When a definition has a Base, the Base supplies the token, the type
        /// checks and the asset type. The label still uses the derived definition's own display
        /// name.
        /// </summary>
        private IDictionary<string, string> GetCustomTagFields()
        {
            var fieldNamesByTokens = new Dictionary<string, string>();
            var groupedColumns = Global.ColumnManager.GetAllColumns().Where(x => x.IsCustom);
            foreach (var column in groupedColumns)
            {
                foreach (var attributeDefinition in column.Attributes)
                {
                    var attribute = attributeDefinition.Base == null ? attributeDefinition : attributeDefinition.Base;
                    if (attribute.IsMultivalue && attribute.AttributeType == AttributeType.Text)
                    {
                        // First occurrence wins: two columns exposing attributes with the same
                        // base token yield one entry, from whichever column is enumerated first.
                        if (!fieldNamesByTokens.ContainsKey(attribute.Token))
                        {
                            // The label is "<asset type> <attribute>"; resolved names "Story" and
                            // "Labels", for example, give "Story Labels".
                            fieldNamesByTokens[attribute.Token] =
                                $"{Global.Loc.Resolve(attribute.AssetType.DisplayName)} {Global.Loc.Resolve(attributeDefinition.DisplayName)}";
                        }
                    }
                }

            }
            return fieldNamesByTokens;
        }

        /// <summary>
        /// VirtualPathUtility.ToAbsolute turns each "~/" path into a path from the application
        /// root, so the URLs stay correct when the application runs under a virtual directory.
        /// </summary>
        private Dictionary<string, string> GetUrls()
        {
            return new Dictionary<string, string>
            {
                {"getAllTags", VirtualPathUtility.ToAbsolute("~/api/tags/all")},
                {"getTag", VirtualPathUtility.ToAbsolute("~/api/tags")},
                {"removeTags", VirtualPathUtility.ToAbsolute("~/api/tags/command/remove")},
                {"mergeTags", VirtualPathUtility.ToAbsolute("~/api/tags/command/merge")},
                {"upsertColor", VirtualPathUtility.ToAbsolute("~/api/tags/color/upsert")}
            };
        }

        /// <summary>
        /// Passes a fixed list of resource keys to the localizations builder and returns the shape
        /// it builds; a key the pages need must appear in this list.
        /// </summary>
        private object GetLocalizationStateAtom()
        {
            var localizedNamesList = new[]
            {
                "Filter'FilterByAnything'Apply",
                "TagsAdmin'Filter'ClearButton'Label",
                "Filter'ClearAll",
                "TagsAdmin'Filter'Label",
                "TagsAdmin'Filter'Value'Label",
                "Filter'Operator'Is",
                "Tooltip'Clear This Filter",
                "TagsAdmin'Grid'TagActions'ColumnHeader",
                "TagsAdmin'Grid'TagColor'ColumnHeader",
                "TagsAdmin'Grid'TagCount'ColumnHeader",
                "TagsAdmin'Grid'TagCount'HelpToolTip",
                "TagsAdmin'Grid'TagName'ColumnHeader",
                "TagsAdmin'MultiButton'Merge'Label",
                "TagsAdmin'MultiButton'Remove'Label",
                "TagsAdmin'MultiMergePrompt'CancelButton",
                "TagsAdmin'MultiMergePrompt'ConfirmButton",
                "TagsAdmin'MultiMergePrompt'MergeToLabel",
                "TagsAdmin'MultiMergePrompt'Message",
                "TagsAdmin'MultiMergePrompt'WarningMessage",
                "TagsAdmin'MultiMergePrompt'NotAffectedMessage",
                "TagsAdmin'MultiMergePrompt'Title",
                "TagsAdmin'MultiRemovePrompt'CancelButton",
                "TagsAdmin'MultiRemovePrompt'ConfirmButton",
                "TagsAdmin'MultiRemovePrompt'Message",
                "TagsAdmin'MultiRemovePrompt'NotAffectedMessage",
                "TagsAdmin'MultiRemovePrompt'Title",
                "TagsAdmin'MultiRemovePrompt'WarningMessage",
                "TagsAdmin'RemovePrompt'NotAffectedMessage",
                "TagsAdmin'RemovePrompt'Title",
                "TagsAdmin'Page'NoTagsMessage",
                "TagsAdmin'Page'Title",
                "TagsAdmin'RowButtom'Remove'Label",
                "TagsAdmin'RowButtom'Select'Label",
                "Filter'FilterSelector'HintText",
                "CustomTagsAdmin'Page'Title",
                "CustomTagsAdmin'SelectField'Label",
                "CustomTagsAdmin'Page'NoTagsMessage"
            };
            return _localizationsBuilder.GetStateAtomShape(localizedNamesList);
        }
    }
}
