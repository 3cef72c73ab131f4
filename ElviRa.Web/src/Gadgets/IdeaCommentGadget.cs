/*
 * Renders one idea comment as a "note" div. CSS classes for inappropriate and official state are
 * added at construction, and the child content is built just before the begin tag is written. The
 * content is the read-only description, linked attached images, a flag badge when flags exist, an
 * author byline, and a menu of moderation operations. Each menu entry appears only if its
 * operation is valid for this comment. Each entry executes that operation's token against the
 * comment's Oid, using the parent gadget's id. All attributes and operation validators read here
 * are ones IdeaCommentsGadget selects in its query.
 */
using System;
using System.Web;
using System.Web.UI;

using ElviRa.Meta;
using ElviRa.Profile;
using ElviRa.Web.Config;
using ElviRa.Web.Controls;
using ElviRa.Web.ControlManager;
using ElviRa.Web.Util;
using ElviRa.Domain.Ideas;
using ElviRa.Web.Visibility;


namespace ElviRa.Web.Gadgets {
    public class IdeaCommentGadget : V1Div {
        private readonly IMetaModel _meta;
        private readonly Asset _comment;
        private readonly IScriptSite _scriptSite;
        private readonly ILocalizer _localizer;
        private readonly IControlManager _controlManager;
        /// <summary>
        /// The id of the list gadget that hosts this comment, passed to every moderation action.
        /// </summary>
        private readonly string _parentGadgetId;

        public IdeaCommentGadget(IMetaModel meta, Asset comment, IScriptSite scriptSite, ILocalizer localizer, IControlManager controlManager, string parentGadgetId) {
            _meta = meta;
            _comment = comment;
            _scriptSite = scriptSite;
            _localizer = localizer;
            _controlManager = controlManager;
            _parentGadgetId = parentGadgetId;

            AddClass("note");
            // IsAppropriate false adds "inappropriate"; the two classes are independent, so a
            // comment can have both.
            if(!IsAppropriate) { AddClass("inappropriate"); }
            if(IsOfficial) { AddClass("official"); }
        }

        #region "Meta accessors"
        /// <summary>
        /// Each accessor looks up the operation by name on every access, and each Can* property
        /// asks the comment whether that operation is valid for it right now.
        /// </summary>
        private IOperation SuspendAuthor { get { return _meta.GetOperation("IdeaComment.SuspendAuthor"); } }
        private IOperation EnableAuthor { get { return _meta.GetOperation("IdeaComment.EnableAuthor"); } }
        private IOperation MarkInappropriate { get { return _meta.GetOperation("IdeaComment.MarkInappropriate"); } }
        private IOperation MarkAppropriate { get { return _meta.GetOperation("IdeaComment.MarkAppropriate"); } }
        private IOperation MarkApproved { get { return _meta.GetOperation("IdeaComment.MarkApproved"); } }
        private bool CanSuspendAuthor { get { return _comment.IsOperationValid(SuspendAuthor); } }
        private bool CanEnableAuthor { get { return _comment.IsOperationValid(EnableAuthor); } }
        private bool CanMarkInappropriate { get { return _comment.IsOperationValid(MarkInappropriate); } }
        private bool CanMarkAppropriate { get { return _comment.IsOperationValid(MarkAppropriate); } }
        private bool CanMarkApproved { get { return _comment.IsOperationValid(MarkApproved); } }
        /// <summary>
        /// These casts unbox directly, so each attribute value must be a non-null boolean.
        /// </summary>
        private bool AuthorIsSuspended { get { return (bool)_comment.GetAttributeValue("AuthorIsSuspended"); } }
        private bool IsAppropriate { get { return (bool)_comment.GetAttributeValue("IsAppropriate"); } }
        private bool IsOfficial { get { return (bool)_comment.GetAttributeValue("IsOfficial"); } }
        #endregion "Meta accessors"
        /// <summary>
        /// Renders the description attribute in read-only mode, with a list holding only this
        /// comment as the asset set.
        /// </summary>
        private IRenderable RenderNoteContent() {
            return _controlManager.GetRenderableControl(
                _comment.AssetType.DescriptionAttribute,
                _comment,
                ControlInfo.RenderMode.ReadOnly,
                null,
                new AssetList { _comment }
            );
        }

        private IRenderable RenderAttachedImages() {
            // A missing attribute or null Values gives null, and no image block is rendered.
            var attachedImages = _comment.GetAttribute("AttachedImages")?.Values;
            if (attachedImages != null) {
                var container = new V1Div("attached-images");
                var imagesContainer = new V1Div("images_container");
                // Each value is cast to string and used both as the link target, which opens in a
                // new window, and as the image source.
                foreach (string imagePath in attachedImages) {
                    var imageContainer = new V1Div("image_container");
                    var link = new V1Link("image_link") { Href = imagePath, Target = "_blank" };
                    link.AddControl(new V1Image(imagePath, "image"));
                    imageContainer.AddControl(link);
                    imagesContainer.AddControl(imageContainer);
                }
                container.AddControl(imagesContainer);
                return container;
            }
            return null;
        }

        private IRenderable RenderFlagIcon() {
            var totalFlagsAttr = _comment.AssetType.GetAttributeDefinition("TotalFlags");
            // TotalFlags is read as a double; zero or less shows no badge.
            double totalFlags = (double)_comment.GetAttributeValue(totalFlagsAttr);
            if(totalFlags > 0) {
                string attributeDisplayName = _localizer.Resolve(totalFlagsAttr.DisplayName);
                // A count of 3.0 formats as "3" after the localized attribute name, and this text
                // becomes the badge tooltip.
                string tipText = string.Format("{0} {1:0}", attributeDisplayName, totalFlags);
                var span = new V1Div("flagged") {  _localizer.Resolve("Label'Flagged") };
                span.Attributes.Add("title", tipText);
                return span;
            }
            return null; // no flag icon
        }

        /// <summary>
        /// Builds "by: author | created time". The author name is HTML-encoded, and its span gets
        /// the "disabledname" class when the author is suspended.
        /// </summary>
        private IRenderable RenderByLine() {
            string authorName = (string)_comment.GetAttributeValue(_meta.GetAttributeDefinition("IdeaComment.AuthorName"));
            var createdAt = new DB.DateTime(_comment.GetAttributeValue(_meta.GetAttributeDefinition("IdeaComment.CreatedAt")));
            string authorPrefix = AuthorIsSuspended
                ? "disabledname"
                : string.Empty;

            var authorSpan = new V1Span(authorPrefix) { HttpUtility.HtmlEncode(authorName) };

            return new V1Div("timestamp-author")
                   { "by: ", authorSpan, " | ", createdAt.ToString() };
        }

        /// <summary>
        /// Actions are added in a fixed order: approve, appropriate, inappropriate, suspend author,
        /// enable author. The menu div is returned even when none of them is valid.
        /// </summary>
        private IRenderable RenderActionMenu() {
            var menu = new FluffyActionMenu(_scriptSite) { MenuButtonType = ButtonClass.ButtonType.gridrow };

            if (CanMarkApproved) {
                menu.AddAction(new ExecuteOperationAction(
                    _localizer.Resolve("Link'Mark As Approved"),
                    true, true, _parentGadgetId, MarkApproved.Token, _comment.Oid, null, null, null
                ));
            }

            if (CanMarkAppropriate) {
                menu.AddAction(new ExecuteOperationAction(
                    _localizer.Resolve("Link'Mark As Appropriate"),
                    true, true, _parentGadgetId, MarkAppropriate.Token, _comment.Oid, null, null, null
                ));
            }

            if (CanMarkInappropriate) {
                menu.AddAction(new ExecuteOperationAction(
                    _localizer.Resolve("Link'Mark As Inappropriate"),
                    true, true, _parentGadgetId, MarkInappropriate.Token, _comment.Oid, null, null, null
                ));
            }

            if (CanSuspendAuthor) {
                menu.AddAction(new ExecuteOperationAction(
                    _localizer.Resolve("Link'Mark Author As Suspended"),
                    true, true, _parentGadgetId, SuspendAuthor.Token, _comment.Oid, null, null, null
                ));
            }

            if (CanEnableAuthor) {
                menu.AddAction(new ExecuteOperationAction(
                    _localizer.Resolve("Link'Mark Author As Enabled"),
                    true, true, _parentGadgetId, EnableAuthor.Token, _comment.Oid, null, null, null
                ));
            }

            return new V1Div("menu") { menu };
        }

        protected override void PreRenderBeginTag(HtmlTextWriter writer) {
            // The children are built at render time, so they reflect the comment's state when
            // rendering starts. The images and flag renderables may be null here.
            AddControl(
                RenderNoteContent(),
                RenderAttachedImages(),
                RenderFlagIcon(),
                RenderByLine(),
                RenderActionMenu()
            );
            base.PreRenderBeginTag(writer);
        }
    }
}
