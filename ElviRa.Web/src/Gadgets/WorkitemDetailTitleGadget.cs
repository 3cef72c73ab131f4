/*
 * Renders a work item's detail title: its icon, and a title container holding its number and its
 * title. RequiredAttributes asks for the name and "Number" attributes so that both are present for
 * rendering.
 */
namespace ElviRa.Web.Gadgets {
    using System.Web;
    using Controls;

    public class WorkitemDetailTitleGadget : DetailTitleGadget {
        public WorkitemDetailTitleGadget(IDataRetriever dataRetriever) : base(dataRetriever) {}
        protected override ICompositeRenderable TopLevelElement {
            get {
                return new V1Div("detailtitle") {
                    GetAssetIcon(),
                    new V1Div("title-container") { GetNumber(), GetTitle()},
                };
            }
        }

        protected IRenderable GetNumber() {
            string numberString;
            try {
                // The raw "Number" value is converted through DB.Str to a string. If the attribute
                // is missing, the number falls back to empty rather than failing the whole title.
                numberString = (string) new DB.Str(ContextAsset.GetAttribute(ContextAsset.AssetType.GetAttributeDefinition("Number")).Value);
            } catch (AssetMissingException) {
                numberString = string.Empty;
            }
            V1Div div = new V1Div();
            // HTML-encoded, since the number comes from stored asset data and is added into the
            // markup.
            div.Add(HttpUtility.HtmlEncode(numberString));
            return div;
        }

        protected override IAttributeDefinition[] RequiredAttributes {
            get {
                // Listing "Number" here alongside the name attribute is what lets GetNumber read
                // it from ContextAsset.
                return new[] {
                    ContextOid.AssetType.NameAttribute,
                    ContextOid.AssetType.GetAttributeDefinition("Number"),
                };
            }
        }
    }
}
