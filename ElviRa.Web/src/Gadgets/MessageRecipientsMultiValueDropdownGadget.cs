/*
 * Chooses the valid-values filter for the recipients dropdown from configuration keyed by the type
 * of the asset held in the owner's Asset attribute.
 */
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;
using ElviRa.Web.DomValidators;
using ElviRa.Web.Models;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets {
    public class MessageRecipientsMultiValueDropDownGadget : MultiValueDropDownGadget {
        public MessageRecipientsMultiValueDropDownGadget(ITextLinkBuilder textLinkBuilder, IUrlResolver urlResolver) : base(textLinkBuilder, urlResolver) {}

        protected override string ResolveValidValuesFilter(ControlInfo info) {
            var defaultFilter = info.Config["ValidValuesOverride"].Value;
            var assetAttribute = info.Asset.GetAttribute(info.Asset.AssetType.GetAttributeDefinition("Asset"));
            // The plain ValidValuesOverride setting is returned when the owner has no Asset
            // attribute or that attribute holds a null Oid.
            if(assetAttribute == null) {
                return defaultFilter;
            }
            Oid assetId = (Oid) assetAttribute.Value;
            if(assetId.IsNull) {
                return defaultFilter;
            }
            // A referenced type token T gives the key ValidValuesOverride/T. An empty setting
            // falls through to the base filter, and a non-empty one is applied to this attribute.
            var assetTokenFiltered = info.Config["ValidValuesOverride/" + assetId.AssetType.Token].Value;
            return string.IsNullOrEmpty(assetTokenFiltered) ? base.ResolveValidValuesFilter(info) : ValidValuesHelper.GetValuesFilter(info.Asset, info.AttributeDefinition, assetTokenFiltered);
        }
    }
}
