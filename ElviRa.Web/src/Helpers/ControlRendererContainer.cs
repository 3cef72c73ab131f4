/*
 * Writes form fields straight to the view's output writer as definition-list markup. Each public
 * Render method passes its field and a content renderer to ControlRenderer. ControlRenderer skips
 * invisible fields and otherwise puts a localized label in dt and the renderer's output in dd. The
 * content renderers produce read-only text (encoded, or an asset hover when SelfOid is set), a
 * select list, or a text input. The last two get validation data attributes and a star indicator
 * when the field is required.
 */
using System;
using System.IO;
using System.Linq;
using System.Web.Mvc;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web.Helpers
{
    public class ControlRendererContainer<T> : IControlRendererContainer<T>
    {
        private readonly T _model;
        private readonly HtmlHelper<T> _html;
        /// <summary>
        /// Resolves each field's DisplayNameTag to the label text written in dt.
        /// </summary>
        private readonly Func<string, string> _loc;

        public ControlRendererContainer(T model, HtmlHelper<T> html, Func<string, string> loc)
        {
            _model = model;
            _html = html;
            _loc = loc;
        }

        private void RenderRequiredIndicator(TextWriter writer)
        {
            var tagBuilder = new TagBuilder("span");
            tagBuilder.AddCssClass("required-indicator");
            tagBuilder.SetInnerText("*");
            writer.Write(tagBuilder.ToString());
        }

        /// <summary>
        /// Without SelfOid the value is HTML-encoded as plain text; otherwise AssetHover builds the
        /// markup from the oid, the value and the client ID.
        /// </summary>
        private void TextRenderer(Models.Field<string> field, TextWriter writer)
        {
            writer.Write(field.SelfOid == null
                ? _html.Encode(field.Value)
                : _html.AssetHover(field.SelfOid, field.Value, field.ClientID));
        }

        public void RenderText(Models.Field<string> control)
        {
            ControlRenderer(control, _loc, TextRenderer, _html.ViewContext.Writer);
        }

        private void PickListRenderer(Models.PickList field, TextWriter writer)
        {
            var tagBuilder = new TagBuilder("select");

            tagBuilder.GenerateId(field.ClientID);
            // The posted form key is the attribute name, while the element id is the client ID.
            tagBuilder.Attributes["name"] = field.AttributeName;

            if (field.IsRequired)
            {
                // These data attributes mark the element as required for client-side validation
                // and carry the message to show.
                tagBuilder.Attributes["data-rule-required"] = "true";
                tagBuilder.Attributes["data-msg-required"] = field.RequiredMessage;
            }

            // Select is lazy, so the option strings are built when string.Join enumerates them.
            // SetInnerText encodes each option's text, and TagBuilder encodes the value attribute
            // when it renders.
            var selection = field.SelectListItems.Select(item =>
                {
                    var optionTag = new TagBuilder("option");
                    optionTag.Attributes["value"] = item.Value;
                    if (item.Selected)
                        optionTag.Attributes["selected"] = "selected";
                    optionTag.SetInnerText(item.Text);
                    return optionTag.ToString();
                });
            // Assigning InnerHtml directly keeps the already-rendered option markup from being
            // encoded a second time.
            tagBuilder.InnerHtml = string.Join("", selection);
            writer.Write(tagBuilder.ToString());

            if (field.IsRequired)
            {
                RenderRequiredIndicator(writer);
            }
        }

        public void RenderPickList(Models.PickList list)
        {
            ControlRenderer(list, _loc, PickListRenderer, _html.ViewContext.Writer);
        }

        private void EditTextRenderer(Models.Field<string> Model, TextWriter writer)
        {
            var tagBuilder = new TagBuilder("input");

            tagBuilder.GenerateId(Model.ClientID);
            tagBuilder.Attributes["value"] = Model.Value;
            tagBuilder.Attributes["type"] = "text";
            tagBuilder.Attributes["name"] = Model.AttributeName;

            if (Model.IsRequired)
            {
                tagBuilder.Attributes["data-rule-required"] = "true";
                tagBuilder.Attributes["data-msg-required"] = Model.RequiredMessage;
            }

            // The input is rendered self-closing, and the required indicator is written after it.
            writer.Write(tagBuilder.ToString(TagRenderMode.SelfClosing));

            if (Model.IsRequired)
            {
                RenderRequiredIndicator(writer);
            }
        }

        public void RenderEditText(Models.Field<string> control)
        {
            ControlRenderer(control, _loc, EditTextRenderer, _html.ViewContext.Writer);
        }

        /// <summary>
        /// Output order is: dl start, dt with the resolved label and a colon, dd start, the
        /// content, dd end, dl end. Example: a label resolving to Owner gives
        /// &lt;dl&gt;&lt;dt&gt;Owner:&lt;/dt&gt;&lt;dd&gt;…&lt;/dd&gt;&lt;/dl&gt;. An invisible
        /// field writes nothing, not even its label.
        /// </summary>
        private void ControlRenderer<TField>(TField field, Func<string, string> resolver, Action<TField, TextWriter> contentRenderer, TextWriter writer)
            where TField : Models.Field
        {
            if (!field.IsVisible) return;
            var topDescriptionListTag = new TagBuilder("dl");
            writer.Write(topDescriptionListTag.ToString(TagRenderMode.StartTag));

            var descriptionTermTag = new TagBuilder("dt");
            descriptionTermTag.SetInnerText(string.Format("{0}:", resolver(field.DisplayNameTag)));
            writer.Write(descriptionTermTag.ToString());

            var descriptionDefTag = new TagBuilder("dd");
            writer.Write(descriptionDefTag.ToString(TagRenderMode.StartTag));

            contentRenderer(field, writer);

            writer.Write(descriptionDefTag.ToString(TagRenderMode.EndTag));
            writer.Write(topDescriptionListTag.ToString(TagRenderMode.EndTag));
        }
    }
}
