/*
 * Displays and edits a multi-valued tag attribute. The editable path renders an empty div and a
 * hidden field and registers a GridTags client script call with a JSON configuration. That
 * configuration holds both element IDs, the current tags mapped to colors, search URLs and
 * localized labels. The read-only path renders each tag as a colored holder, linked to tag search
 * unless the attribute is custom. Custom attributes always use the default tag color, while others
 * take colors from the tag color cache. Export joins the tag strings with ";".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;
using ElviRa.Domain.Enumerations;
using ElviRa.Licensing.Managers;
using ElviRa.Web.Controls;
using ElviRa.Web.DomValidators;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Util;
using ElviRa.Web.Util.ControlManager.Controls;
using ElviRa.Utility;
using System.Linq;
using static ElviRa.DB;

namespace ElviRa.Web.ControlManager.Controls
{
    public class Tags : IControlBuilder, IValidateRequiredLookup
    {
        private readonly IScriptSite _scriptSite;
        /// <summary>
        /// The updater and div IDs are generated once, in the constructor, and reused for every
        /// control this instance renders.
        /// </summary>
        private readonly string _updaterId;
        private readonly string _divId;
        private readonly ILocalizer _localizer;
        private readonly IUrlHelper _urlHelper;
        private readonly IUrlResolver _urlResolver;

        private readonly ITagColorCache _tagColorCache;


        public Tags(IScriptSite scriptSite, IUrlHelper urlHelper, IUrlResolver urlResolver, ILocalizer localizer, ITagColorCache tagColorCache)
        {
            _scriptSite = scriptSite;
            _updaterId = Gadget.UniqueID();
            _divId = Gadget.UniqueID();
            _urlHelper = urlHelper;
            _urlResolver = urlResolver;
            _localizer = localizer;

            _tagColorCache = tagColorCache;
        }

        public V1ControlRenderer GetRenderableControl(ControlInfo info)
        {
            return (IsEditable(info)) ? CreateEditableControl(info) : CreateReadonlyControl(info);
        }

        protected virtual V1ControlRenderer CreateEditableControl(ControlInfo info)
        {
            List<string> tags = GetText(info);
            // Declares the V1.AssetLookup script dependency before the entry-point call is
            // registered.
            _scriptSite.Uses("V1.AssetLookup");
            _scriptSite.RegisterScript(
                "V1Next.entryPoints.GridTags(#);",
                Json.Serialize(new { 
                    controlID = _divId,
                    updaterID = _updaterId,
                    tagType = info.AttributeDefinition.Token,
                    assetId = info.Asset.Oid.Token,
                    tags = info.AttributeDefinition.IsCustom ? tags.ToDictionary(key => key, _ => TagApiService.DefaultTagColor) : _tagColorCache.Get(info.Assets, tags), 
                    defaultColor = TagApiService.DefaultTagColor,
                    IsNew = info.Asset.IsNewAsset,
                    tagsSearchUrl = info.AttributeDefinition.IsCustom ? null : _urlHelper.Action("Tagged", "Search"),
                    tagsSearchQueryUrl = _urlResolver.TagSearchApi(info.AttributeDefinition.Token),
                    createTagLabel = _localizer.Resolve("Create'Tag'Prefix"),
                    searchTagPlaceholder = _localizer.Resolve("Tag'Search'Placeholder")
                }));
            V1Div div = new V1Div { ID = _divId };
            HiddenField updater = new HiddenField { ID = _updaterId };
            V1Container container = new V1Container
                                    {
                                        div,
                                        updater,
                                        BuildRequiredValidator(updater.ID, info)
                                    };
            container.AddClass("tag-display-container");
            return container;
        }

        private IRenderable BuildRequiredValidator(string id, ControlInfo info)
        {
            // The required rule wins over required-at-close. When neither applies, null is
            // returned and no validator is produced.
            return IsRequired(info.AttributeDefinition) ? this.BuildRequiredValidator(info, _scriptSite, id) :
                   info.IsControlRequiredAtClose ? this.BuildRequiredAtCloseValidator(info, _scriptSite, id) : null;
        }

        /// <summary>
        /// Virtual so a subclass can change which attribute definitions count as required.
        /// </summary>
        protected virtual bool IsRequired(IAttributeDefinition attributeDefinition)
        {
            return attributeDefinition.IsRequired;
        }

        protected virtual V1ControlRenderer CreateReadonlyControl(ControlInfo info)
        {
            List<string> tags = GetText(info);
            // With no tags, an empty container is returned with no tag-box wrapper.
            if (tags.Count == 0)
            {
                return new V1Container();
            }

            V1Div tagsContainer = new V1Div("tag-box");
            AssetList assets = info.Assets;
            bool isCustom = info.AttributeDefinition.IsCustom;
            foreach (string tag in tags)
            {
                tagsContainer.Add(TagHolder(assets, tag, isCustom));
            }

            return new V1Container { tagsContainer };
        }

        private V1ControlRenderer TagHolder(AssetList assets, string tag, bool isCustom)
        {
            V1Span tagValue = new V1Span("tag-value") {TagContent(tag, isCustom)};
            tagValue.Attributes.Add("title", tag);

            // The color string is appended to the holder's CSS classes, for example "tag-holder "
            // plus the cached color.
            return new V1Div("tag-holder " + TagColor(assets, tag, isCustom)) {tagValue};
        }

        private string TagColor(AssetList assets, string tag, bool isCustom)
        {
            return isCustom ? TagApiService.DefaultTagColor : _tagColorCache.Get(assets, tag);
        }

        private object TagContent(string tag, bool isCustom)
        {
            // Custom tags render as encoded plain text. Other tags become links to the Search
            // controller's Tagged action with the tag as a route value, opening in a new window.
            return isCustom
                ? HttpUtility.HtmlEncode(tag)
                : new V1Link("tag-link")
                {
                    Href = _urlHelper.Action("Tagged", "Search", new { tag }),
                    Text = HttpUtility.HtmlEncode(tag),
                    Target = "_blank"
                };
        }

        public string GetExportText(ControlInfo info)
        {
            // Export data joins tags with ";" and the export text is that string HTML-encoded,
            // e.g. "a&b" and "c" give "a&amp;b;c".
            return HttpUtility.HtmlEncode(GetExportData(info));
        }

        public object GetExportData(ControlInfo info)
        {
            List<string> tags = GetText(info);
            return string.Join(";", tags);
        }

        public virtual List<string> GetText(ControlInfo info)
        {
            List<string> tags = new List<string>();
            // The null-conditional access makes a missing attribute give an empty list rather than
            // throw.
            IList values = info.Asset.GetAttribute(info.AttributeDefinition)?.Values;
            if (values == null) return tags;

            foreach (object tag in values)
            {
                // Each stored value is converted through Str to a string before it is added.
                tags.Add((string)new Str(tag));
            }

            return tags;
        }

        public AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo)
        {
            // Requests the asset type's ReadOnlyAttribute rather than the tag attribute itself.
            return new AttributeSelection { dietInfo.AttributeDefinition.AssetType.ReadOnlyAttribute };
        }

        public bool IsEditable(ControlInfo info)
        {
            return info.IsEditable && !Helper.IsAssetReadOnly(info.Asset);
        }

    }
}
