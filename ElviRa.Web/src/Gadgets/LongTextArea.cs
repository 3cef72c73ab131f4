/*
 * Builds controls for a long text attribute. Read-only text is HTML-encoded with line breaks
 * turned into br tags. Editing uses a textarea registered with the updater site under the
 * attribute token, followed by a required-field validator when the attribute is required. Export
 * text uses the same formatting, while export data returns the raw string.
 */
using System;
using System.Web;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.DomValidators;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets {
    public class LongTextArea : IControlBuilder, IRawTextBuilder {
        public LongTextArea(IScriptSite scriptSite, ILocalizer localizer, IUpdaterSite updaterSite) {
            _scriptSite = scriptSite;
            _localizer = localizer;
            _updaterSite = updaterSite;
        }

        public V1ControlRenderer GetRenderableControl(ControlInfo info) {
            return IsEditable(info) ? CreateEditableControl(info) : CreateReadonlyControl(info);
        }
        
        public string GetExportText(ControlInfo info) {
            return Format(GetText(info));
        }

        public object GetExportData(ControlInfo info) {
            return GetText(info);
        }

        public AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo) {
            return AttributeSelection.Empty;
        }

        public bool IsEditable(ControlInfo info) {
            return info.IsEditable && !Helper.IsAssetReadOnly(info.Asset);
        }

        public string GetText(ControlInfo info)
        {
            var value = new DB.Str(info.GetAttributeValue());
            return (string)value;
        }

        private V1ControlRenderer CreateReadonlyControl(ControlInfo info) {
            var text = GetText(info);
            // Null or empty text gives an empty container.
            return String.IsNullOrEmpty(text) ? new V1Container() : new V1Container{Format(text)};
        }

        private static string Format(string text) {
            // Encoding runs first so the inserted br tags are not escaped; CRLF is folded to LF
            // first so each break yields one tag, e.g. "a\r\nb" becomes "a<br/>b".
            return HttpUtility.HtmlEncode(text).Replace("\r\n", "\n").Replace("\n", "<br/>");
        }

        private V1ControlRenderer CreateEditableControl(ControlInfo info) {
            // The value is HTML-encoded before it is placed in the textarea. The manager-issued ID
            // ties the updater registration and the validator to this box.
            var textBox = new V1Textarea("text") { Text = HttpUtility.HtmlEncode(GetText(info)), ID = info.Manager.UniqueID(), TabIndex = 50 };
            _updaterSite.RegisterUpdater(textBox.ID, info.AttributeDefinition.Token);
            return new V1Container {
                textBox,
                new V1BR(),
                GetValidation(info, textBox.ID)
            };
        }

        private IRenderable GetValidation(ControlInfoLight info, string id) {
            // Non-required attributes get no validator, and the container receives null in its
            // place.
            if(info.AttributeDefinition.IsRequired) {
                var validator = new RequiredDomValidator(_scriptSite) {
                    ErrorMessage = _localizer.Resolve("Label'IsRequired'" + info.AttributeDefinition.DisplayName),
                    ControlToValidate = id
                };

                var span = new V1Span("error") { validator };
                span.Attributes.Add("error", id);
                return span;
            }
            return null;
        }

        private readonly IScriptSite _scriptSite;
        private readonly ILocalizer _localizer;
        private readonly IUpdaterSite _updaterSite;
    }
}
