/*
 * Lists the comments of the idea in the current asset context, newest first, under a localized
 * heading. Below the list is an add link shown only when the member is linked to an ideas user and
 * the idea allows official comments. Each comment is rendered by an IdeaCommentGadget that gets
 * this gadget's ID as its parent. The outer div carries the context asset's token. The add link's
 * client click script receives this gadget's ID and the notes container's ID.
 */
using ElviRa.Meta;
using ElviRa.Web.Config;
using ElviRa.Web.Controls;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Util;
using ElviRa.Domain.Ideas;


namespace ElviRa.Web.Gadgets {
    public class IdeaCommentsGadget : Gadget {
        private readonly IMetaModel _meta;
        private readonly IDataRetriever _data;
        private readonly IContextManager _manager;
        private readonly ILocalizer _localizer;
        private readonly IControlManager _controlManager;
        private readonly IIdeaUserInfoResolver _userInfoResolver;

        public IdeaCommentsGadget(
                IMetaModel meta,
                IDataRetriever data,
                IContextManager manager,
                ILocalizer localizer,
                IControlManager controlManager,
                IIdeaUserInfoResolver userInfoResolver) {
            _meta = meta;
            _data = data;
            _manager = manager;
            _localizer = localizer;
            _controlManager = controlManager;
            _userInfoResolver = userInfoResolver;
        }

        protected override ICompositeRenderable TopLevelElement {
            get {
                // Runs ahead of the queries below, which read the asset context.
                SetParameters();

                var container = new V1Div("notes");

                foreach(Asset comment in GetComments()) {
                    container.Add(CreateComment(comment));
                }

                var header = new V1H3 { _localizer.Resolve("Plural'IdeaComment") };

                // GetAddLink returns null when the member may not comment, leaving only the
                // heading and the list.
                var topLevelElement = new V1Div { header, container, GetAddLink(container.ID) };
                AddStandardAttributes(topLevelElement);
                // Exposes the context asset's token to client script through the _v1_asset
                // attribute.
                topLevelElement.Attributes.Add("_v1_asset", _manager.AssetContext.Token);
                return topLevelElement;
            }
        }

        private IRenderable GetAddLink(string containerId) {
            var userInfo = _userInfoResolver.ResolveForMember(ContextManager.MemberContext);
            // The && short-circuits, so the idea query runs only for members linked to an ideas
            // user.
            bool canComment = userInfo.IsLinkedToIdeasUser && UserCanCommentOnRelatedIdea();

            if(canComment) {
                var link = new V1Link { Class = "add button", Text = _localizer.Resolve("Link'Add IdeaComment") };
                // FormatScript fills the two # placeholders with this gadget's ID and the
                // container ID, in that order.
                Widget.HookEvent(
                    link,
                    "click",
                    ElviRa.Web.ScriptSite.FormatScript("V1Next.Gadgets.IdeaComments.Add(#,#);", ID, containerId)
                );
                return link;
            }

            return null;
        }

        /// <summary>
        /// Queries the context asset for Idea.CanAddOfficialComment and expects exactly one asset
        /// back from GetOnlyAsset.
        /// </summary>
        private bool UserCanCommentOnRelatedIdea() {
            var query = new Query2(_manager.AssetContext);
            query.Selection.Add(_meta.GetAttributeDefinition("Idea.CanAddOfficialComment"));

            Asset theIdea = _data.Retrieve(query).GetOnlyAsset();

            var canComment = new DB.Bit(theIdea.GetAttributeValue("CanAddOfficialComment"));

            // only return true if the value was true (treat null and false the same)
            return canComment.HasValueAndIsTrue;
        }

        private IRenderable CreateComment(Asset comment) {
            // Passing this gadget's ID routes each comment's moderation actions back through this
            // gadget.
            return new IdeaCommentGadget(_meta, comment, ScriptSite, _localizer, _controlManager, ID);
        }

        /// <summary>
        /// Selects every attribute and operation validator that IdeaCommentGadget reads from a
        /// comment.
        /// </summary>
        private AssetList GetComments() {
            IAssetType type = _meta.GetAssetType("IdeaComment");

            var query = new Query2(type);

            query.Selection.Add(_meta.GetAttributeDefinition("IdeaComment.AuthorName"));
            query.Selection.Add(_meta.GetAttributeDefinition("IdeaComment.CreatedAt"));
            query.Selection.Add(type.NameAttribute);
            query.Selection.Add(type.DescriptionAttribute);
            query.Selection.Add(type.GetOperation("EnableAuthor").ValidatorAttribute);
            query.Selection.Add(type.GetOperation("SuspendAuthor").ValidatorAttribute);
            query.Selection.Add(type.GetOperation("MarkInappropriate").ValidatorAttribute);
            query.Selection.Add(type.GetOperation("MarkAppropriate").ValidatorAttribute);
            query.Selection.Add(type.GetOperation("MarkApproved").ValidatorAttribute);
            query.Selection.Add(type.GetAttributeDefinition("IsAppropriate"));
            query.Selection.Add(type.GetAttributeDefinition("AuthorIsSuspended"));
            query.Selection.Add(type.GetAttributeDefinition("IsOfficial"));
            query.Selection.Add(type.GetAttributeDefinition("TotalFlags"));
            query.Selection.Add(type.GetAttributeDefinition("AttachedImages"));

            // Keeps only comments whose Idea is the context asset.
            query.Filter2.AddOperatorTerm(OpType.Equal, true, _meta.GetAttributeDefinition("IdeaComment.Idea"), _manager.AssetContext);
            // Sorts by CreatedAt descending, so the newest comment is first.
            query.OrderBy = query.OrderBy.MajorSort(_meta.GetAttributeDefinition("IdeaComment.CreatedAt"), Order.Descending);

            return _data.Retrieve(query).Assets;
        }
    }
}
