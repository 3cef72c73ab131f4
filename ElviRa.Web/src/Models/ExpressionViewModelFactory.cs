/*
 * Builds view models for expressions, members and mentions. The three ConstructModelWith overloads
 * map each mention kind through a private builder. Each builder tags the model with a kind string
 * and a permalink from the URL resolver. The Select calls are lazy, so builders and permalink
 * lookups run only when the result is enumerated, and again on every enumeration.
 * ConstructOtherActionsFor decides whether a search query should offer an invite-as-collaborator
 * action, based on the member service, feature visibility and SMTP settings.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.Conversations;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Models
{
    public class ExpressionViewModelFactory
    {
        readonly IMemberService _memberService;
        readonly SmtpConfiguration _smtpConfiguration;
        readonly IUrlResolver _resolver;

        public ExpressionViewModelFactory(IMemberService memberService, SmtpConfiguration smtpConfiguration, IUrlResolver resolver)
        {
            _memberService = memberService;
            _smtpConfiguration = smtpConfiguration;
            _resolver = resolver;
        }

        /// <summary>
        /// The element type decides which private builder overload the method group binds to; here
        /// it is the base-asset one.
        /// </summary>
        public IEnumerable<MentionViewModel> ConstructModelWith(IEnumerable<BaseAssetMention> references)
        {
            return references.Select(BuildMentionViewModel);
        }

        public IEnumerable<MentionViewModel> ConstructModelWith(IEnumerable<MemberMention> references)
        {
            return references.Select(BuildMentionViewModel);
        }

        public IEnumerable<MentionViewModel> ConstructModelWith(IEnumerable<ChangeSetMention> references)
        {
            return references.Select(BuildMentionViewModel);
        }

        /// <summary>
        /// Shared by the base-asset overload and BaseAssetMention. It is the only builder that
        /// copies the mention Number, and it tags the result "baseasset".
        /// </summary>
        private MentionViewModel BuildMentionViewModel(BaseAssetMention mention)
        {
            return new MentionViewModel()
            {
                AssetType = mention.AssetType,
                IsClosed = mention.IsInactive,
                AssetIconMarkup = mention.AssetIconMarkup,
                Kind = "baseasset",
                Name = mention.Name,
                Number = mention.Number,
                OidToken = mention.OidToken,
                Permalink = _resolver.Permalink(mention.OidToken)
            };
        }

        /// <summary>
        /// Change sets carry no number, so Number keeps its default. The kind is "changeset", and
        /// the icon is the state-based markup.
        /// </summary>
        private MentionViewModel BuildMentionViewModel(ChangeSetMention mention)
        {
            return new MentionViewModel()
            {
                AssetType = mention.AssetType,
                IsClosed = mention.IsInactive,
                AssetIconMarkup = mention.AssetIconMarkup,
                Kind = "changeset",
                Name = mention.Name,
                OidToken = mention.OidToken,
                Permalink = _resolver.Permalink(mention.OidToken)
            };
        }

        /// <summary>
        /// Number is set to an empty string rather than left unset. For members, AssetIconMarkup is
        /// the avatar URL.
        /// </summary>
        private MentionViewModel BuildMentionViewModel(MemberMention memberMention)
        {
            return new MentionViewModel()
            {
                AssetType = memberMention.AssetType,
                IsClosed = memberMention.IsInactive,
                AssetIconMarkup = memberMention.AssetIconMarkup,
                Kind = "member",
                Name = memberMention.Name,
                Number = string.Empty,
                OidToken = memberMention.OidToken,
                Permalink = _resolver.Permalink(memberMention.OidToken)
            };
        }

        /// <summary>
        /// Only the expression is passed in. The factory's services are not used, so the view model
        /// gets URLs and localization from its own base class.
        /// </summary>
        public ExpressionViewModel ConstructViewModelWith(Expression expression)
        {
            var model = new ExpressionViewModel(expression);

            return model;
        }

        public MemberViewModel Member(Member member)
        {
            return new MemberViewModel(member);
        }

        public MemberRelationshipViewModel MemberRelationship(string fromMemberOidToken, Member toMember, bool enableAvatars)
        {
            return new MemberRelationshipViewModel(fromMemberOidToken, toMember, enableAvatars);
        }

        public MemberMentionViewModel MemberMention(MemberMention memberMention)
        {
            return new MemberMentionViewModel();
        }

        public MentionViewModel BaseAssetMention(BaseAssetMention assetMention)
        {
            return BuildMentionViewModel(assetMention);
        }

        public BaseAssetViewModel BaseAsset(BaseAsset asset)
        {
            return new BaseAssetViewModel(asset);
        }

        public ParticipantViewModel ThreadedMemberMention(Participant member)
        {
            return new ParticipantViewModel(member);
        }

        public MentionedAssetViewModel ThreadedBaseAssetMention(BaseAssetMention baseAsset)
        {
            return new MentionedAssetViewModel(baseAsset);
        }

        /// <summary>
        /// Returns at most one action. The invite is offered only when the trimmed query is a valid
        /// email, no member has that address, the logged-in member is not a collaborator, the
        /// GuestCollaborators feature is visible, and email is enabled. In every other case the
        /// result is an empty sequence.
        /// </summary>
        public IEnumerable<object> ConstructOtherActionsFor(string query)
        {
            // A null query throws here. Surrounding spaces are removed, so "  text  " is checked
            // and used as "text".
            string searchQuery = query.Trim();

            EmailAddress e = new EmailAddress(searchQuery);
            // The && checks stop at the first failure, so the member lookups never run for text
            // that is not a valid email.
            if (e.IsValid() 
                && !_memberService.MemberWithEmailAddressExists(searchQuery)
                && !_memberService.CurrentlyLoggedIn<InvitingMember>().IsCollaborator
                && VisibilityExtensions.IsFeatureVisible("GuestCollaborators")
                && _smtpConfiguration.IsEmailEnabled)
            {
                // The avatar setting is read only once an invite will be returned. It is then
                // handed to the action.
                bool avatarsEnabled = _memberService.IsAvatarVisibilitySwitchedOn();
                var inviteEmail = new InviteEmailAddressAsCollaborator(searchQuery, avatarsEnabled);
                return new[] { inviteEmail };
            }

            return Enumerable.Empty<object>();
        }
    }
}
