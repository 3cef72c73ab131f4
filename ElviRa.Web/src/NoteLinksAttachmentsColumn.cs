/*
 * Renders a centered column with two icons per asset, one for its links and one for its
 * attachments. Each icon is titled with a count and opens a modal gadget on click. Both counts are
 * aggregate attributes over the asset's non-deleted links and attachments, added to the selection
 * in the constructor so fetched assets carry them. BuildLinkIcon and BuildAttachmentIcon only
 * choose the gadget path, icon id and label, then share BuildIcon for the title, icons, class and
 * click script. String and export values format both counts through a localized template.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;
using System;
using ElviRa.Profile;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Util;
using ElviRa.Web.ControlManager;
using ElviRa.ServiceLocator;
using ElviRa.Web.Models;

namespace ElviRa.Web {
    public class NoteLinksAttachmentsColumn : CustomColumnTerm {

        public override bool IsExportable => true;

        private IAttributeDefinition LinkCountAttdef {
            get {
                return Meta.GetAttributeDefinition("BaseAsset.Links[AssetState!='Deleted'].@Count");
            }
        }

        private IAttributeDefinition AttachmentCountAttdef {
            get {
                return Meta.GetAttributeDefinition("BaseAsset.Attachments[AssetState!='Deleted'].@Count");
            }
        }

        public override Justification Justification {
            get {
                return Justification.Center;
            }
        }

        public NoteLinksAttachmentsColumn(IProfile config)
            : base(config) {
            Selection.Add(LinkCountAttdef);
            Selection.Add(AttachmentCountAttdef);
            AssetTypes = new AssetTypeSelection("BaseAsset", Meta);
        }

        public override V1ControlRenderer GetCellContents(CellArguments args) {
            V1Div wrapper = new V1Div("notecolumn");
            string wrapperID = wrapper.ID;

            // Only edit and view modes show the icons; other modes return an empty wrapper.
            if(args.ControlMode == ControlMode.Edit || args.ControlMode == ControlMode.View) {
                wrapper.AddControl(BuildLinkIcon(wrapperID, args.Asset, Global.Loc));
                wrapper.AddControl(BuildAttachmentIcon(wrapperID, args.Asset, Global.Loc));
            }

            return wrapper;
        }

        private IRenderable BuildLinkIcon(string wrapperID, Asset asset, ILocalizer loc) {
            GadgetParameters p = new GadgetParameters();
            p["gadget"] = "/Widgets/Lists/Details/LinksList/Grids/BaseAssetLinks";
            return BuildIcon(wrapperID, asset, loc, p, LinkCountAttdef, "links", "AdditionalDetailsColumn'AssetType'Link");
        }

        private IRenderable BuildAttachmentIcon(string wrapperID, Asset asset, ILocalizer loc) {
            GadgetParameters p = new GadgetParameters();
            p["gadget"] = "/Widgets/Lists/Details/AttachmentsList/Grids/BaseAssetAttachments";
            return BuildIcon(wrapperID, asset, loc, p, AttachmentCountAttdef, "attachments", "AdditionalDetailsColumn'AssetType'Attachment");
        }

        private IRenderable BuildIcon(string wrapperID, Asset asset, ILocalizer loc, GadgetParameters parms, IAttributeDefinition countDef, string svgId, string columnTypeTag) {
            // Fills the caller's parameter object with the asset's context and OID before its
            // gadget path is built.
            parms["ContextManager"] = "{AssetContext:" + asset.Oid.Token + "}";
            parms["oid"] = asset.Oid.Token;
            // A null count converts to 0. The prompt and class depend on the count: 3 gives the
            // View prompt and the "has" class, while 0 gives the Add prompt and no class.
            var count = Convert.ToInt32(asset.GetAttribute(countDef).Value);
            var result = new V1Link(svgId) {
                Title = String.Format("{0}: {1} ({2})", loc.Resolve(columnTypeTag), count, loc.Resolve(count > 0 ? "AdditionalDetailsColumn'ViewPrompt" : "AdditionalDetailsColumn'AddPrompt"))
            };

            var image = new V1Svg(new IconModel(svgId, result.Title, "attachment-links-icon"));
            result.Add(image);

            // Adds a second icon for the hover state to the same link, sharing its title.
            image = new V1Svg(new IconModel("attachment-links-hover", result.Title, "attachment-links-icon-hover"));
            result.Add(image);

            if (count > 0) {
                result.AddClass("has");
            }

            Widget.HookEvent(result, "click", ScriptSite.FormatScript("V1Next.Gadgets.AdditionalDetailsColumn.ShowLinksAttachmentsModal(event,  #)", Locator.Resolve<IUrlResolver>().GadgetPath(parms)));

            return result;
        }

        public int GetLinksCount(CellArguments args) {
            Asset asset = args.Asset;
            // Converts through double and truncates to int, so a value of 2.0 becomes 2; a null
            // value becomes 0. GetAttachmentsCount below works the same way.
            return (int)Convert.ToDouble(asset.GetAttribute(this.LinkCountAttdef).Value);
        }

        public int GetAttachmentsCount(CellArguments args) {
            Asset asset = args.Asset;
            return (int)Convert.ToDouble(asset.GetAttribute(this.AttachmentCountAttdef).Value);
        }

        public override string GetStringValue(CellArguments args) {
            Asset asset = args.Asset;
            string format = Global.Loc.Resolve("Text'NoteLinksAttachments");
            // The localized format receives the link count as {0} and the attachment count as {1},
            // both as raw attribute values.
            return String.Format(format, asset.GetAttribute(this.LinkCountAttdef).Value, asset.GetAttribute(this.AttachmentCountAttdef).Value);
        }

        /// <summary>
        /// Export uses the same formatted text as the string value.
        /// </summary>
        public override object GetExportValue(CellArguments args) {
            return this.GetStringValue(args);
        }
    }
}
