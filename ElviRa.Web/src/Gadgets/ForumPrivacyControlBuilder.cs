/*
 * Shows, and in edit mode changes, whether an idea forum is private, and to which audience
 * pattern. Read mode renders localized text: a public label, or a private label followed by the
 * pattern taken from the control's attribute value. Edit mode renders public and private radio
 * buttons that share one name, a hidden field registered as the updater for IdeaForum.IsPrivate,
 * and a textarea registered for the control's own attribute. A client script registered on the
 * container ID is given the whole group. Export uses the same text as read mode, HTML-encoded for
 * the text form.
 */
using System.Web;
using static ElviRa.DB;
using ElviRa.Meta;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;
using ElviRa.Web.Util;
namespace ElviRa.Web.Gadgets
{
    public class ForumPrivacyControlBuilder : IControlBuilder, IRawTextBuilder
    {
        private readonly IScriptSite _scriptSite;
        private readonly ILocalizer _localizer;
        private readonly IMetaModel _metaModel;
        private readonly IUpdaterSite _updaterSite;

        public ForumPrivacyControlBuilder(IScriptSite scriptSite, ILocalizer localizer, IMetaModel metaModel, IUpdaterSite updaterSite)
        {
            _scriptSite = scriptSite;
            _localizer = localizer;
            _metaModel = metaModel;
            _updaterSite = updaterSite;
        }

        public V1ControlRenderer GetRenderableControl(ControlInfo info)
        {
            return IsEditable(info) ? CreateEditableControl(info) : CreateReadOnlyControl(info);
        }

        private V1ControlRenderer CreateReadOnlyControl(ControlInfo info)
        {
            return new V1Div { HttpUtility.HtmlEncode(GetText(info)) };
        }

        public string GetText(ControlInfo info)
        {
            if (!IsPrivate(info))
            {
                return _localizer.Resolve("Label'ForumIsPublic");
            }
            // A private forum with pattern P reads as the private label, one space, then P.
            return _localizer.Resolve("Label'ForumIsPrivateTo") + " " + GetAudiencePatternText(info);
        }

        private V1ControlRenderer CreateEditableControl(ControlInfo info)
        {
            // One unique ID names the container and is the stem for the textarea ("_pattern") and
            // hidden field ("_privacy") IDs; each radio gets its own unique ID from the manager.
            string ctrlName = info.Manager.UniqueID();
            var audiencePattern = new V1Textarea("text tall-text")
            {
                Text = GetAudiencePatternText(info),
                ID = ctrlName + "_pattern",
                TabIndex = 50
            };
            _updaterSite.RegisterUpdater(audiencePattern.ID, info.AttributeDefinition.Token);
            var publicForum = new V1Radio
            {
                Name = "makeForumPrivate",
                Value = "false",
                ID = info.Manager.UniqueID(),
                TabIndex = 50
            };
            var privateForum = new V1Radio
            {
                Name = publicForum.Name,
                Value = "true",
                ID = info.Manager.UniqueID(),
                TabIndex = 50
            };
            (IsPrivate(info) ? privateForum : publicForum).Checked = true;
            // Only this hidden field and the textarea are registered as updaters; the radios
            // themselves are not.
            var isPrivateCheckbox = new V1Hidden { ID = ctrlName + "_privacy" };
            _updaterSite.RegisterUpdater(isPrivateCheckbox.ID, "IdeaForum.IsPrivate");

            _scriptSite.RegisterScript("V1Next.Gadgets.ForumPrivacyControl.Register(#)", ctrlName);
            var container = new V1Div { ID = ctrlName };
            container.AddControl(new object[]
                                     {
                                         publicForum, new V1Label { For = publicForum.ID, Text = _localizer.Resolve("Label'MakeForumPublic")}, new V1BR(),
                                         privateForum, new V1Label {For = privateForum.ID, Text = _localizer.Resolve("Label'MakeForumPrivate")}, new V1BR(),
                                         isPrivateCheckbox, audiencePattern, new V1BR(),
                                         _localizer.Resolve("Label'AudiencePatternHelp")
                                     });
            return container;
        }

        private static bool IsPrivate(ControlInfo info)
        {
            var isPrivate = info.Asset.GetAttribute("IsPrivate");
            // A missing IsPrivate attribute counts as public; a present attribute whose value is
            // not a bool throws on the cast.
            return isPrivate != null && (bool)isPrivate.Value;
        }

        public string GetExportText(ControlInfo info)
        {
            return HttpUtility.HtmlEncode(GetText(info));
        }

        public object GetExportData(ControlInfo info)
        {
            return GetText(info);
        }

        private static string GetAudiencePatternText(ControlInfo info)
        {
            // The control's attribute value is passed through Str and then cast to string.
            return (string)new Str(info.GetAttributeValue());
        }

        public AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo)
        {
            // Requests IdeaForum.IsPrivate whatever attribute the control is bound to, since
            // IsPrivate reads that attribute from the asset.
            return new AttributeSelection("IdeaForum.IsPrivate", _metaModel);
        }

        public bool IsEditable(ControlInfo info)
        {
            // Editable exactly when the render mode is Edit; every other mode gets the read-only
            // text.
            return info.Mode == ControlInfo.RenderMode.Edit;
        }
    }
}
