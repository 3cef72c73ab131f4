/*
 * Renders a checkbox filter for one attribute definition, named by the profile's Definition entry,
 * listing the open assets of the type that attribute points to. The label, asset list and client
 * lookup properties all come from that definition. The lookup tokens are fixed empty and the show
 * flags fixed false.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Profile;
using ElviRa.ServiceLocator;
using ElviRa.Utility;
using ElviRa.Web.Config;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.Visibility;

namespace ElviRa.Web.Filters.Renderers
{
    public class CustomMoreFilter : MoreFilter, IClientAssetLookupFilterRenderer
    {
        /// <summary>
        /// Looked up once per instance and used only to test whether the related type is a List.
        /// </summary>
        private readonly IAssetType ListAssetType = Global.MetaModel.GetAssetType("List");
        private readonly IAttributeDefinition _def;
        private readonly IColumnNameService _columnNameService;

        public CustomMoreFilter(IProfile myProfile, string name, IFilterMeta filterMeta) : base(filterMeta, new Configuration().Load(myProfile))
        {
            _columnNameService = Locator.Resolve<IColumnNameService>();
            _def = Global.MetaModel.GetAttributeDefinition(Helper.ProfileString(myProfile, "Definition"));
        }

        public override bool HasQuickLookupAction
        {
            get { return Visible; }
        }

        public bool IsPromoted { get; set; }

        /// <summary>
        /// Combines the localized column name with the localized display name of the definition's
        /// asset type, except when the filter is promoted or the attribute sits on BaseAsset.
        /// Example: a type shown as X with an attribute shown as Y gives "X Y".
        /// </summary>
        public override string Label
        {
            get
            {
                var attributeName = Global.Loc.Resolve(_columnNameService.GetName(_def));

                //If Promoted then don't add prefix
                if (IsPromoted)
                {
                    return attributeName;
                }

                return _def.AssetType != Helper.ToAssetType("BaseAsset")
                       ? string.Format("{0} {1}", Global.Loc.Resolve(_def.AssetType.DisplayName), attributeName)
                       : attributeName;
            }
        }

        public IAssetType RelatedAssetType
        {
            get { return _def.RelatedAssetType; }
        }

        /// <summary>
        /// Builds a fresh query on each access: it selects names only, excludes closed assets, and
        /// sorts ascending by the type's default sort attribute when there is one. For List values
        /// on an attribute whose asset type is, or is a base of, a project asset type, only lists
        /// selected in schemes of the current scope context are kept.
        /// </summary>
        public override AssetList Assets
        {
            get
            {
                var listType = _def.RelatedAssetType;
                IQuery2 query = new Query2(listType);
                query.Selection.Add(listType.NameAttribute);
                query.Filter.Exclude(listType.GetAttributeDefinition("AssetState"), AssetState.Closed);
                if (listType.Is(ListAssetType) && AssetTypeCatalog.ProjectAssetTypeTokens.Any(token => Global.MetaModel.GetAssetType(token).Is(_def.AssetType)))
                    query.Filter.Include(listType.GetAttributeDefinition("SelectedInSchemes.Scopes"), ContextManager.ScopeContext);
                if (listType.DefaultOrderByAttribute != null)
                    query.OrderBy = query.OrderBy.MajorSort(listType.DefaultOrderByAttribute, Order.Ascending);

                return RetrieveAssetList(query);
            }
        }

        public AttributeType AttributeType
        {
            get { return _def.AttributeType; }
        }

        public string AttributeName
        {
            get { return _def.Name; }
        }

        public bool IsCustom
        {
            get { return _def.IsCustom; }
        }

        public bool IsMultiValue
        {
            get { return _def.IsMultivalue; }
        }

        protected override IAssetType QueryAssetType
        {
            get { return _def.RelatedAssetType; }
        }

        /// <summary>
        /// Resolved from the locator on each access.
        /// </summary>
        public IContextManager ContextManager
        {
            get { return Locator.Resolve<IContextManager>(); }
        }

        /// <summary>
        /// Null when the definition has no related asset type.
        /// </summary>
        public string AssetTypeToken
        {
            get { return QueryAssetType?.Token; }
        }

        public string Filter2Token
        {
            get { return ""; }
        }

        public string FilterContextToken
        {
            get { return ""; }
        }

        public bool ShowAll
        {
            get { return false; }
        }

        public bool ShowNone
        {
            get { return false; }
        }

        public bool ShowEmpty
        {
            get { return false; }
        }
    }
}
