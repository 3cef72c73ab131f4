/*
 * Shows the context asset's name as an H2 heading inside a div with the TextTitle class. Child
 * creation builds the div and then fills it: it resolves the context asset token, fetches only the
 * name attribute, HTML-encodes it and optionally wraps it in a localized format string.
 */
using System.Web;
using System.Web.UI;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;

namespace ElviRa.Web.Controls
{
    public class TextWidget : Widget
    {
        private V1Div _div;

        private V1Div MainDiv
        {
            get {
                return _div;
            }
        }

        protected override void InternalCreateChildControls()
        {
            // The div must exist before RebuildControl runs, because MainDiv only returns this
            // field.
            _div = new V1Div();


            RebuildControl();
            base.InternalCreateChildControls();
        }

        private void RebuildControl ()
        {
            MainDiv.ClearControls();

            var token = ApplyBubbleList(BubbleList, Meta, "{ContextAsset|"+AssetType.Token +"}");
            var oid = Oid.FromToken(token, this.Meta);
            var select = new AttributeSelection();
            select.Add(oid.AssetType.NameAttribute);

            var asset = RetrieveSingleAsset(oid, select);

            var value = HttpUtility.HtmlEncode(asset.GetAttribute(oid.AssetType.NameAttribute).Value.ToString());

            var formatString = Config["Format"].Value;
            // Encoding happens before this step, so only the name is encoded, not the resolved
            // format text; the {0} slot in that text receives the encoded name.
            if (formatString != null)
            {
                value = string.Format(Global.Loc.Resolve(formatString), value);
            }

            V1H2 display = new V1H2();
            display.AddControl(value);
            MainDiv.AddControl(display);
            MainDiv.Attributes.Add("class", "TextTitle");
        }

        protected override void RenderChildren(HtmlTextWriter writer)
        {
            MainDiv.Render(writer);
        }

    }
}
