/*
 * Gives the client-side community and topic screens three lookup tables: endpoint URLs, HTML
 * template paths and localized strings. Each property builds a new dictionary on every read and
 * nothing is cached between reads, so every value is whatever UrlHelper, Resolver, PathHelpers and
 * Localizer return at that moment. LocalizationCache depends on the static key list, while the
 * other two tables are written out in full inside their getters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using ElviRa.Utility;
using ElviRa.Web.Helpers;

namespace ElviRa.Web.Models.CommunityOfPractice {
    public class CommunityInitializer : SmartViewModel {
        /// <summary>
        /// Each key listed here gets exactly one entry in LocalizationCache, so a new string must
        /// be added to this list before the client can see it. Keys must stay unique, because
        /// ToDictionary throws ArgumentException on a repeated key, and then every read of
        /// LocalizationCache fails. The blank lines only group the keys, and the order has no
        /// effect on the result.
        /// </summary>
        private static readonly IEnumerable<string> LocalizationKeys = new[] {
            "Attachment", 
            "Plural'Attachment",
            "Button'Save",
            "Button'Cancel",
            "Button'Delete",
            "Button'New",
            "Button'Create",
            "Button'Upload",
            "Button'Add'Attachment",
            "Community'Create",
            "Community'Delete'Confirmation",
            "Community'Delete'Tooltip",
            "Community'Label'Name",
            "Community'Label'Purpose",
            "Community'Large'File",
            "Community'Purpose'Placeholder",
            "Community'Validation'Name'Required",

            "Community'Button'Topic'Create",
            "Community'Topic'Attachment'Delete'Confirmation",
            "Community'Topic'Byline'On",
            "Community'Topic'Comment'Label",
            "Plural'Community'Topic'Comment'Label",
            "Community'Topic'Create",
            "Community'Topic'Label'Title",
            "Community'Topic'Label'Description",
            "Community'Topic'Delete'Confirmation",
            "Community'Topic'Delete'Tooltip",
            "Community'Topic'Description'Placeholder",
            "Community'Topic'IsDeleted",
            "Community'Topic'RelatedCommunities",
            "Community'Topic'ReturnToCommunity",
            "Community'Topic'Validation'Title'Required",
            "Community'Topic'View",
            "Community'Topics'NoTopics'Existing'Title",
            "Community'Topics'NoTopics'Existing'Blurb",
            "Community'Topics'NoTopics'New'Title",
            "Community'Topics'NoTopics'New'Blurb",
            "Community'Topic'Attachment'Limit",
            "Community'Topic'Last'Update'By'Label",

            "Community'Toast'Success",

            "Conversations'InfiniteScroll'NoMore",
            "Link'Back",
            "Community'Tray'Close",
            "Community'Tray'Manage",
            "Community'Tray'Manage'Title",
            "Community'Tray'List'Title",
            "Title'Expression'LoadMore",
            "Community'Tray'Empty",
            "Plural'Topic"
        };

        /// <summary>
        /// Maps each client-facing name to a URL, mostly built by UrlHelper.Action from an action
        /// name and a controller name. The collection initializer calls Add for each pair, so a
        /// duplicate key would throw as soon as the property is read.
        /// </summary>
        public Dictionary<string, string> Urls {
            get {
                // VirtualPathUtility.ToAbsolute resolves "~" against the application root, so an
                // application hosted at /app gives "/app/" for baseUrl and "/app/loc.img" for
                // localizationUrl.
                return new Dictionary<string, string> {
                    {"baseUrl", VirtualPathUtility.ToAbsolute("~/")},
                    {"getConversationCommunityTopicsUrl", UrlHelper.Action("GetConversationCommunityTopics", "Community")},
                    {"getCommunityUrl", UrlHelper.Action("GetCommunity", "Community")},
                    {"createCommunityUrl", UrlHelper.Action("CreateCommunity", "Community")},
                    {"updateCommunityUrl", UrlHelper.Action("UpdateCommunity", "Community")},
                    {"deleteCommunityUrl", UrlHelper.Action("DeleteCommunity", "Community")},
                    {"createTopicUrl", UrlHelper.Action("CreateTopic", "Topic")},
                    {"uploadAttachmentUrl", UrlHelper.Action("UploadAttachment", "Topic")},
                    {"replaceAttachmentUrl", UrlHelper.Action("ReplaceAttachment", "Topic")},
                    {"deleteAttachmentUrl", UrlHelper.Action("DeleteAttachment", "Topic")},
                    {"getAllTopics", UrlHelper.Action("GetAllTopics", "Topic")},
                    {"getTopicsByConceptUrl", UrlHelper.Action("GetTopicsByConcept", "Topic")},
                    {"getTopicsByRoomUrl", UrlHelper.Action("GetTopicsByRoom", "Topic")},
                    {"getTopicByOidUrl", UrlHelper.Action("GetTopicByOid", "Topic")},
                    {"updateTopicUrl", UrlHelper.Action("UpdateTopic", "Topic")},
                    {"deleteTopicUrl", UrlHelper.Action("DeleteTopic", "Topic")},
                    {"getTopicSummaryByOidUrl", UrlHelper.Action("GetTopicSummaryByOid", "Topic")},
                    {"localizationUrl", VirtualPathUtility.ToAbsolute("~/loc.img")},
                    {"uploadEmbeddedImageUrl", UrlHelper.Action("Upload", "EmbeddedImage")},
                    {"toggleConceptPinnedUrl", UrlHelper.Action("ToggleConceptPinned", "Topic")},
                    {"toggleRoomPinnedUrl", UrlHelper.Action("ToggleRoomPinned", "Topic")},
                    {"collaborationUrl", Resolver.Conversations(null)},
                    {"mentionSearchUrl", UrlHelper.Action("search", "mention")},
                    {"mentionBaseAssetUrl", UrlHelper.Action("ThreadedBaseAsset", "mention")},
                    {"mentionMemberUrl", UrlHelper.Action("ThreadedMember", "mention")},
                    {"createUrl", UrlHelper.Action("create", "conversation")},
                    {"replyUrl", UrlHelper.Action("ThreadedReply", "conversation")},
                    {"saveRecentStreamUrl", UrlHelper.Action("SaveRecentStream", "conversation")},
                    {"removeUrl", UrlHelper.Action("remove", "expression")},
                    {"tinyMceCssUrl", PathHelpers.CssPath("tinymce_overrides.css")},
                    {"getActivityStreamUrl",  UrlHelper.HttpRouteUrl("ActivityStream", new {oidToken = "oidToken"})}
                };
            }
        }

        /// <summary>
        /// Maps each client template name to the result of PathHelpers.JSPath for a relative HTML
        /// path under communityOfPractice. Like Urls, it is rebuilt on every read, and a duplicate
        /// key would throw.
        /// </summary>
        public Dictionary<string, string> TemplatePaths {
            get {
                return new Dictionary<string, string> {
                    {"topicList", PathHelpers.JSPath("communityOfPractice/topic/topicList.html")},
                    {"topic", PathHelpers.JSPath("communityOfPractice/topic/topic.html")},
                    {"topicDetail", PathHelpers.JSPath("communityOfPractice/topic/topicDetail.html")},
                    {"activityStream", PathHelpers.JSPath("communityOfPractice/activityStream/activityStream.html")},
                    {"modalWithOverlay", PathHelpers.JSPath("communityOfPractice/shared/directives/modalWithOverlay.html")},
                    {"inlineEditText", PathHelpers.JSPath("communityOfPractice/shared/directives/inlineEditText.html")},
                    {"inlineEditRichText", PathHelpers.JSPath("communityOfPractice/shared/directives/inlineEditRichText.html")},
                    {"toast", PathHelpers.JSPath("communityOfPractice/shared/directives/toast.html")},
                    {"attachmentDialog", PathHelpers.JSPath("communityOfPractice/shared/directives/attachmentDialog.html")},
                    {"spinner", PathHelpers.JSPath("communityOfPractice/shared/directives/spinner.html")},
                    {"topicTray", PathHelpers.JSPath("communityOfPractice/topicTray/topicTray.html")}
                };
            }
        }

        /// <summary>
        /// Resolves every key in LocalizationKeys through Localizer.Resolve and stores each result
        /// under its raw key. The second lambda's parameter, though named value, is also the key.
        /// For example, the entry "Button'Save" holds what Localizer.Resolve("Button'Save")
        /// returns. Every read resolves all the keys again.
        /// </summary>
        public Dictionary<string, string> LocalizationCache {
            get { return LocalizationKeys.ToDictionary(key => key, value => Localizer.Resolve(value)); }
        }
    }
}
