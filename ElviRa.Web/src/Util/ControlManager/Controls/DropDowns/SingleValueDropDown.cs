/*
 * Builds controls for single-value relation attributes. The base class decides between a read-only
 * and an editable control; editable controls become EditableDropDown instances fed by a
 * DropDownInfo. Read-only rendering and export text both go through DropDownInfoLight.
 * SingleValueDropDown shows the read-only value as a text link and declares the extra attributes
 * that must be loaded for that. EnvironmentDropDown keeps the editable control and additionally
 * registers an "add environment" link for it.
 */
using System.Web;
using ElviRa.Web.Config;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Models;
using ElviRa.Meta;
using ElviRa.Web.Settings;

namespace ElviRa.Web.Util.ControlManager.Controls.DropDowns {
    public abstract class SingleValueDropDownBase : IControlBuilder {
        private readonly IControlManager _controlManager;
        private readonly IScriptSite _scriptSite;
        private readonly IMetaModel _metaModel;

        protected SingleValueDropDownBase(IControlManager controlManager, IScriptSite scriptSite, IMetaModel metaModel) {
            _controlManager = controlManager;
            _scriptSite = scriptSite;
            _metaModel = metaModel;
        }

        public abstract AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo);

        protected abstract V1ControlRenderer CreateReadonlyControl(Asset asset, IAttributeDefinition attribdef);

        protected virtual V1ControlRenderer CreateEditableControl(ControlInfo info) {
            // Each editable control gets a fresh ID from the control manager, which the client
            // script uses to address it.
            return new EditableDropDown(_scriptSite, info.PendingUpdates, CreateDropDownInfo(info), _controlManager.UniqueID());
        }

        protected virtual DropDownInfo CreateDropDownInfo(ControlInfo info) {
            return new DropDownInfo(info, _metaModel);
        }

        /// <summary>
        /// Editable only when the control info allows it and neither the asset nor this attribute
        /// is read-only for that asset.
        /// </summary>
        public virtual bool IsEditable(ControlInfo info) {
            return info.IsEditable && !Helper.IsAssetReadOnly(info.Asset) && !Helper.IsAttributeReadOnly(info.AttributeDefinition, info.Asset);
        }

        public V1ControlRenderer GetRenderableControl(ControlInfo info) {
            if(!IsEditable(info)) {
                return CreateReadonlyControl(info.Asset, info.AttributeDefinition);
            }
            return CreateEditableControl(info);
        }

        /// <summary>
        /// The explicit interface export HTML-encodes the text, while GetExportData returns it raw.
        /// </summary>
        string IControlBuilder.GetExportText(ControlInfo info) {
            return HttpUtility.HtmlEncode(GetText(info));
        }

        public object GetExportData(ControlInfo info) {
            return GetText(info);
        }

        /// <summary>
        /// Builds a new DropDownInfoLight on every call, so the deleted check and the display
        /// lookup run again each time.
        /// </summary>
        public string GetText(ControlInfo info) {
            return new DropDownInfoLight(info.Asset, info.AttributeDefinition, _metaModel).Text;
        }
    }

    [Settings(typeof(StubSettings))]
    public class SingleValueDropDown : SingleValueDropDownBase, IRawTextBuilder {
        /// <summary>
        /// These fields hold the same objects as the base class's private fields, which makes them
        /// reachable from this class and its subclasses.
        /// </summary>
        protected readonly IControlManager _controlManager;
        protected readonly IScriptSite _scriptSite;
        protected readonly IMetaModel _metaModel;
        private readonly ITextLinkBuilder _textLinkBuilder;

        public SingleValueDropDown(IControlManager controlManager, IScriptSite scriptSite, IMetaModel metaModel, ITextLinkBuilder textLinkBuilder)
            : base(controlManager, scriptSite, metaModel) {

            _controlManager = controlManager;
            _scriptSite = scriptSite;
            _metaModel = metaModel;
            _textLinkBuilder = textLinkBuilder;
        }

        protected override V1ControlRenderer CreateReadonlyControl(Asset asset, IAttributeDefinition attribdef) {
            return CreateReadonlyControl(new DropDownInfoLight(asset, attribdef, _metaModel));
        }

        /// <summary>
        /// The value token is parsed with Global.MetaModel rather than the injected meta model. A
        /// deleted relation arrives here as the null token.
        /// </summary>
        private V1ControlRenderer CreateReadonlyControl(IDropDownInfoLite info) {
            Oid oid = Oid.FromToken(info.Value, Global.MetaModel);
            var relatedAssetClosed = info.IsRelatedAssetClosed;
            return _textLinkBuilder.CreateReadOnlyControl(oid, info.Text, relatedAssetClosed);
        }

        /// <summary>
        /// Requests the display value and the asset's read-only attribute so rendering and the
        /// IsEditable checks can use loaded data. When the related type has inactive or deleted
        /// attribute definitions, each is added as a path through this relation, its name joined to
        /// the relation name with a dot.
        /// </summary>
        public override AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo) {
            var attribDef = dietInfo.AttributeDefinition;
            var selection = new AttributeSelection { attribDef.DisplayByAttribute, attribDef.AssetType.ReadOnlyAttribute };
            if(Helper.GetInactiveAttributeDefinition(attribDef.RelatedAssetType, out IAttributeDefinition inactiveAttribDef)) {
                selection.Add(attribDef.AssetType.GetAttributeDefinition(attribDef.Name + "." + inactiveAttribDef.Name));
            }
            if(Helper.GetDeletedAttributeDefinition(attribDef.RelatedAssetType, out IAttributeDefinition deletedAttribDef)) {
                selection.Add(attribDef.AssetType.GetAttributeDefinition(attribDef.Name + "." + deletedAttribDef.Name));
            }
            return selection;
        }
    }

    public sealed class EnvironmentDropDown : SingleValueDropDown {
        private readonly IContextManager _contextManager;
        private readonly IUrlResolver _urlResolver;
        public EnvironmentDropDown(IControlManager controlManager, IScriptSite scriptSite,
            IMetaModel metaModel, ITextLinkBuilder textLinkBuilder, IContextManager contextManager,
            IUrlResolver urlResolver)
            : base(controlManager, scriptSite, metaModel, textLinkBuilder) {
            _contextManager = contextManager;
            _urlResolver = urlResolver;
        }

        /// <summary>
        /// The script is registered after the base control exists, because it needs that control's
        /// generated ID. The add URL is scoped to the token of the primary scope context.
        /// </summary>
        protected override V1ControlRenderer CreateEditableControl(ControlInfo info) {
            var editable = base.CreateEditableControl(info);
            var addUrl = _urlResolver.GadgetPath(
                new { gadget = "/Widgets/Details/AddEnvironment", project = _contextManager.PrimaryScopeContext.Token });
            _scriptSite.RegisterScript("V1Next.Gadgets.SingleValueDropDown.RegisterAddLink(#,#)", editable.ID, addUrl);
            return editable;
        }
    }
}
