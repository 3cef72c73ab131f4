/*
 * Renders a boolean attribute as localized text, "Public" when true and "Personal" otherwise. The
 * same text serves display, export text and export data. The builder asks only for its own
 * attribute. It is editable only when the info allows editing and Helper does not report the asset
 * read-only.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Util;

namespace ElviRa.Web.ControlManager.Controls
{
    internal class ApplicationIsPublic : IControlBuilder
    {
        private readonly ILocalizer _localizer;

        public ApplicationIsPublic(ILocalizer localizer)
        {
            _localizer = localizer;
        }

        public V1ControlRenderer GetRenderableControl(ControlInfo info)
        {
            return new V1Container {GetText(info)};
        }

        private string GetText(ControlInfo info)
        {
            string text = "Personal";
            // The unboxing cast needs the value to be a boxed bool; a null value throws instead of
            // falling back to "Personal".
            if ((bool)info.GetAttributeValue())
            {
                text = "Public";
            }

            return _localizer.Resolve(text);
        }

        public string GetExportText(ControlInfo info)
        {
            return GetText(info);
        }

        public object GetExportData(ControlInfo info)
        {
            return GetText(info);
        }

        public AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo)
        {
            return new AttributeSelection { dietInfo.AttributeDefinition };
        }

        public bool IsEditable(ControlInfo info)
        {
            return info.IsEditable && !Helper.IsReadOnly(info.Asset);
        }
    }
}
