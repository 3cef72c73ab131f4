using System.Linq;
using ElviRa.Web.Predicates;

namespace ElviRa.Web.ControlManager
{
    /// <summary>
    /// A control builder for relations that allow only single target asset and have it icluded in the detail asset query.
    /// </summary>
    public class ParentRelationControlBuilder : TextLinkByRelationBase
    {
        public ParentRelationControlBuilder(IScriptSite scriptSite, Util.ILocalizer localizer,
            IDataRetriever dataRetriever, Util.IUpdaterSite updaterSite, Models.IUrlResolver urlResolver)
            : base(scriptSite, localizer, dataRetriever, updaterSite, urlResolver) { }

        /// <summary>
        /// Creates an editable relation control. The relation i really stored as ID in it's property.
        /// Since this control does not display the name of the target asset, but rather a readonly link,
        /// the readonly control needs to be put as child of the control to be returned.
        /// This also explains why updating the control's value should be handled from within the control itself
        /// </summary>
        protected override Web.Controls.V1ControlRenderer CreateEditableControl(ControlInfo info)
        {
            // A null oid still produces a popup with an empty token so the user can pick a value.
            Oid oidValue = GetOid(info);
            var popup = new Web.Controls.PopupControl(Localizer)
            {
                ID = info.Manager.UniqueID(),
                Value = oidValue.Token,
                PopupURL = GetUrl(GetAssetContext(info), GetPopupWidgetPath(info)),
                IsClearLinkVisible = !info.AttributeDefinition.IsRequired,
            };
            var span = new Web.Controls.V1Span("parent-relation-container");
            // With no value an empty placeholder link stands in for the readonly link, so the
            // container always has a child.
            span.Add(oidValue.IsNull
                ? new Web.Controls.V1Link { Href = "javascript:void(0);", Text = string.Empty }
                : CreateReadonlyControl(info));
            popup.AssetLink = span;
            // Keeping the starting token lets client script tell an unchanged value from an edit.
            popup.Attributes.Add("originalvalue", popup.Value);
            // The popup itself is registered as updater for the attribute, so value changes flow
            // through it rather than through the readonly link.
            UpdaterSite.RegisterUpdater(popup.ID, info.AttributeDefinition.Token);
            return popup;
        }

        /// <summary>
        /// Constructs Url to the search page that should be opened in a popup window.
        /// Jumping via Parent attribute should be performed when Control will be editable.
        /// It does not depend from the presence of the Parent attribute in the detail query.
        /// </summary>
        private static string GetUrl(Oid assetContext, string popupWidgetPath)
        {
            var url = new V1Url();
            url.SetParameter("Page", popupWidgetPath);
            url.SetParameter("AssetContext", assetContext.Token);
            return url.ToString();
        }

        /// <summary>
        /// Gets oid of the context asset for the popup search control.
        /// In this case parent asset is used.
        /// </summary>
        protected virtual Oid GetAssetContext(ControlInfo info)
        {
            return info.Asset.Oid;
        }

        /// <summary>
        /// Gets relative path to the search page that should be opened in a popup window.
        /// </summary>
        protected virtual string GetPopupWidgetPath(ControlInfo info)
        {
            IAttributeDefinition attributeDefinition = info.AttributeDefinition;
            // Path is the asset type token directly followed by the attribute name, e.g. type
            // "Story" and attribute "Parent" give "Widgets/Containers/DropDowns/StoryParent".
            return string.Format("Widgets/Containers/DropDowns/{0}{1}",
                                 attributeDefinition.AssetType.Token,
                                 attributeDefinition.Name);
        }
    }

    /// <summary>
    /// A control builder for relations that allow only single target asset and have it icluded in the detail asset query.
    /// </summary>
    public class ScopeScheduleRelationControlBuilder : ParentRelationControlBuilder
    {
        public ScopeScheduleRelationControlBuilder(IScriptSite scriptSite, Util.ILocalizer localizer,
            IDataRetriever dataRetriever, Util.IUpdaterSite updaterSite, Models.IUrlResolver urlResolver)
            : base(scriptSite, localizer, dataRetriever, updaterSite, urlResolver) { }

        public override AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo)
        {
            Profile.IProfile config = dietInfo.Config;
            // The IsEditable predicate's attributes are added so the detail query holds what
            // IsEditable later evaluates.
            AttributeSelection result = AttributeSelection.Merge(base.GetNeededAttributes(dietInfo),
                               Predicate.CreatePredicate(GetPredicatePath(config, false)).NeededAttributes);
            // The context relation attribute must be in the query because GetAssetContext reads it
            // from the loaded asset.
            result.Add(GetAssetContextDefinition(config, dietInfo.AttributeDefinition.AssetType));
            return result;
        }

        public override bool IsEditable(ControlInfo info)
        {
            // A null asset oid means the asset is being added, so the IsAddable predicate is used
            // instead of IsEditable.
            return base.IsEditable(info) && Predicate.EvaluateToken(
                GetPredicatePath(info.Config, info.Asset.Oid.IsNull),
                new PredicateArguments() { Asset = info.Asset });
        }

        /// <summary>
        /// Gets predicate to evaluate if the Scope Schedule control supposed to be available for edit.
        /// </summary>
        /// <param name="config">Configuration profile to retrieve fields</param>
        /// <param name="addMode">Determines if the predicate is calculated in the Add mode</param>
        private static string GetPredicatePath(Profile.IProfile config, bool addMode)
        {
            return config[addMode ? "IsAddable" : "IsEditable"].Value;
        }

        /// <summary>
        /// Gets oid of the context asset for the Scope Schedule control
        /// Context asset is the parent asset of the scope for a schedule and represented by attribute "Scope"
        /// </summary>
        protected override Oid GetAssetContext(ControlInfo info)
        {
            return (Oid)info.Asset.GetAttributeValue(
                GetAssetContextDefinition(info.Config, info.AttributeDefinition.AssetType));
        }

        /// <summary>
        /// Gets attribute definition to fetch asset context from. 
        /// </summary>
        /// <param name="config">Configuration profile to retrieve fields</param>
        /// <param name="assetType">Asset type to lookup attribute for</param>
        /// <returns>Attribute definition of the scope attribute</returns>
        private static IAttributeDefinition GetAssetContextDefinition(Profile.IProfile config, IAssetType assetType)
        {
            IAttributeDefinition assetContextDefinition;
            // An unknown relation name leaves the definition null instead of throwing.
            assetType.TryGetAttributeDefinition(config["AssetContextRelation"].Value, out assetContextDefinition);
            return assetContextDefinition;
        }
    }
}
