/*
 * Base div for pager controls, providing a shared factory for the arrow icon buttons that pagers
 * place inside it.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;
using ElviRa.Web.Models;

namespace ElviRa.Web.Gadgets
{
    public abstract class BasePager : V1Div
    {
        protected BasePager(string? cssClass) : base(cssClass)
        {
        }

        protected static IRenderable CreatePagerButton(string buttontype, bool enabled, int targetPage, IScriptSite script, string hoverText)
        {
            V1Button result = new V1Button("standAlone iconButton");

            // "first" and "last" use the to-end arrow and other types the plain arrow; "prev" and
            // "first" are rotated 180 degrees to point left.
            string buttonname = "right-arrow-filled";
            if (buttontype == "first" || buttontype == "last")
            {
                buttonname = "right-arrow-filled-to-end";
            }

            IconModel iconModel = new IconModel(buttonname, enabled ? hoverText : string.Empty);

            if (buttontype == "prev" || buttontype == "first")
            {
                iconModel.Rotate = "180";
            }

            result.AddControl(new V1Svg(iconModel));

            result.Attributes.Add("type", "button");
            // Only enabled buttons get a tooltip, the click handler and the "pageto" target page;
            // disabled buttons get a "disabled" class and an empty icon hover text.
            if (enabled)
            {
                result.Attributes.Add("title", hoverText);
                result.Attributes.Add("onclick", "V1.Gadgets.PageTo(event)");
                result.Attributes.Add("pageto", targetPage.ToString());
            }
            else
            {
                result.AddClass("disabled");
            }
            return result;
        }
    }
}
