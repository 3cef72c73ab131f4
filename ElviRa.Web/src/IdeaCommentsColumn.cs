/*
 * Renders a centered, exportable column for Idea assets. Each cell shows a comment-count icon that
 * opens a comments popup on click. The count comes from the Idea.TotalComments attribute, which
 * the constructor adds to the selection so each fetched asset carries it. The same attribute
 * supplies the string and export values.
 */
using System;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;
using ElviRa.Profile;
using ElviRa.Web.Util;
using ElviRa.ServiceLocator;
using ElviRa.Web.Models;

namespace ElviRa.Web {
    public class IdeaCommentsColumn : CustomColumnTerm {

        public override bool IsExportable => true;

        /// <summary>
        /// Looked up from metadata on every access rather than cached.
        /// </summary>
        private IAttributeDefinition NoteCountAttdef {
            get {
                return Meta.GetAttributeDefinition("Idea.TotalComments");
            }
        }

        public override Justification Justification {
            get {
                return Justification.Center;
            }
        }

        public IdeaCommentsColumn(IProfile config)
            : base(config) {
            Title = "ColumnTitle'NoteImage";
            Selection.Add(NoteCountAttdef);
            AssetTypes = new AssetTypeSelection("Idea", Meta);
        }

        public override V1ControlRenderer GetCellContents(CellArguments args) {
            V1Div wrapper = new V1Div("notecolumn");
            string wrapperID = wrapper.ID;
            IRenderable icon = new V1Container();

            // Only edit and view modes get the icon; other modes render the wrapper around an
            // empty container.
            if(args.ControlMode == ControlMode.Edit || args.ControlMode == ControlMode.View) {
               icon = BuildNoteIcon(wrapperID, args.Asset, Global.Loc, args.ScriptSite);
            }

            wrapper.AddControl(icon);

            return wrapper;
        }

        private IRenderable BuildNoteIcon(string wrapperID, Asset asset, ILocalizer loc, IScriptSite scriptSite) {
            // Convert.ToInt32 maps a null value to 0, so an asset without the attribute is shown
            // as empty.
            int notecount = Convert.ToInt32(asset.GetAttribute(NoteCountAttdef).Value);

            GadgetParameters p = new GadgetParameters();
            p["GadgetType"] = "IdeaComments";
            // Scopes the gadget to this asset through its OID token. The wrapper's ID and the
            // resulting gadget path are both passed to the click script.
            p["ContextManager"] = "{AssetContext:" + asset.Oid.Token + "}";

            V1Link result = new V1Link("notes") {
                Title = String.Format("{0}: {1} ({2})", loc.Resolve("Plural'IdeaComment"), notecount, loc.Resolve("AdditionalDetailsColumn'ViewPrompt"))
            };

            // A count of 0 gives the class "empty", and any other count gives "filled".
            result.AddClass(notecount == 0 ? "empty" : "filled");

            Widget.HookEvent(
                result,
                "click",
                ScriptSite.FormatScript(
                    "V1Next.Gadgets.AdditionalDetailsColumn.ShowNotesPopup(event, #, #)",
                    wrapperID,
                    ServiceLocator.Locator.Resolve<IUrlResolver>().GadgetPath(p)
                )
            );

            return result;
        }

        public override string GetStringValue(CellArguments args) {
            Asset asset = args.Asset;
            // Convert.ToString turns a null count into an empty string.
            return Convert.ToString(asset.GetAttribute(this.NoteCountAttdef).Value);
        }

        /// <summary>
        /// Returns the raw attribute value unconverted, unlike the string value, which goes through
        /// Convert.ToString.
        /// </summary>
        public override object GetExportValue(CellArguments args) {
            Asset asset = args.Asset;
            return asset.GetAttribute(this.NoteCountAttdef).Value;
        }
    }
}
