/*
 * Collects what a drop-down needs to know about the related asset type: its token, the display-by
 * name, the hierarchy and ordering attribute names, and the filter strings. The constructor sets
 * every property once. Afterwards only AddFilterTerm, which subclasses call after base
 * construction, changes FilterToken. A small builder produces the lighter DropDownInfoLight for
 * callers that need only that view.
 */
using ElviRa.Meta;
using ElviRa.Web.ControlManager;
using ElviRa.Web.ModelBuilders;

namespace ElviRa.Web.Util.ControlManager.Controls.DropDowns
{
    public class DropDownInfo : DropDownInfoLight, IDropDownInfo
    {
        protected DropDownInfo(ControlInfo info, IAttributeDefinition displayBy, IMetaModel metaModel)
            : base(info.Asset, info.AttributeDefinition, displayBy, metaModel)
        {

            RelatedType = RelatedDisplayByAttributeDefinition.AssetType;
            RelatedTypeToken = RelatedType.Token;
            DisplayByToken = RelatedDisplayByAttributeDefinition.Name;
            var attributeDefinition = RelatedType.DefaultHierarchyAttribute;
            // A related type without a hierarchy attribute gives a null TreeByToken, whereas a
            // missing order-by attribute gives an empty OrderByToken, so callers must test the two
            // differently.
            TreeByToken = attributeDefinition == null
                ? null
                : attributeDefinition.Name;
            var defaultOrderByAttribute = RelatedType.DefaultOrderByAttribute;
            OrderByToken = (defaultOrderByAttribute == null)
                ? string.Empty
                : defaultOrderByAttribute.Name;

            FilterToken = ValidValuesHelper.GetQuickValuesFilter2(Asset, AttributeDefinition);
            IsControlRequiredAtClose = info.IsControlRequiredAtClose;

            // The quick-values filter is preferred. When it is empty, the valid-values filter
            // takes its place and MoreFilterToken stays null; otherwise the valid-values filter
            // goes into MoreFilterToken.
            if (string.IsNullOrEmpty(FilterToken))
            {
                FilterToken = ValidValuesHelper.GetValidValuesFilter2(Asset, AttributeDefinition);
                MoreFilterToken = null;
            }
            else
            {
                MoreFilterToken = ValidValuesHelper.GetValidValuesFilter2(Asset, AttributeDefinition);
            }
        }

        /// <summary>
        /// Uses the related type's default display-by attribute; the protected constructor lets
        /// subclasses choose another.
        /// </summary>
        public DropDownInfo(ControlInfo info, IMetaModel metaModel) : this(info, info.AttributeDefinition.RelatedAssetType.DefaultDisplayByAttribute, metaModel)
        {
        }

        public IAssetType RelatedType { get; private set; }
        public string RelatedTypeToken { get; private set; }
        public string DisplayByToken { get; private set; }
        public string TreeByToken { get; private set; }
        public string FilterToken { get; private set; }
        public string OrderByToken { get; private set; }
        public string MoreFilterToken { get; private set; }
        public bool IsControlRequiredAtClose { get; private set; }

        protected void AddFilterTerm(string term)
        {
            // The existing filter is wrapped in parentheses before the term is appended; for
            // example, "A;B" plus "C" gives "(A;B);C".
            FilterToken = string.IsNullOrEmpty(FilterToken) ? term : "(" + FilterToken + ");" + term;
        }
    }

    public class ControlInfoDropDownInfoLightBuilder : IBuildAViewModel<IDropDownInfoLite>
    {
        private readonly ControlInfo _input;
        private readonly IMetaModel _metaModel;

        public ControlInfoDropDownInfoLightBuilder(ControlInfo input, IMetaModel metaModel)
        {
            _input = input;
            _metaModel = metaModel;
        }

        public IDropDownInfoLite Build()
        {
            return new DropDownInfoLight(_input.Asset, _input.AttributeDefinition, _metaModel);
        }
    }
}
