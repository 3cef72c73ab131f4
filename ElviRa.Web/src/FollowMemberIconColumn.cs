/*
 * Member-only grid column that renders a follow/unfollow link for each open, undeleted member. The
 * Followers definition is resolved once and added to the selection, so each row carries its
 * followers. GetCellContents registers a hover script once under a fixed key. It builds a link
 * with follow and unfollow URLs for the row's oid. When the current member is among the followers,
 * the link switches to the following state and takes the unfollow title. Both icons are always
 * added.
 */
using ElviRa.Localization;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.Controls;
using ElviRa.Web.Controllers;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;

namespace ElviRa.Web
{
    public class FollowMemberIconColumn : CustomColumnTerm
    {
        /// <summary>
        /// Static, so the definition is resolved once when the type is initialized and shared by
        /// all instances.
        /// </summary>
        private static readonly IAttributeDefinition MemberFollowersAttributeDefinition =
            Meta.GetAttributeDefinition("Member.Followers");

        public FollowMemberIconColumn(Profile.IProfile config) : base(config)
        {
            Selection.Add(MemberFollowersAttributeDefinition);
            AssetTypes = new AssetTypeSelection("Member", Meta);
        }

        public override V1ControlRenderer GetCellContents(CellArguments args)
        {
            // Closed or deleted members get an empty container instead of a link.
            if(Helper.IsClosed(args.Asset) || Helper.IsDeleted(args.Asset))
            {
                return new V1Container();
            }

            // Uses the gadget's ID when the cell sits in a gadget, and otherwise the control's ID.
            var modalId = args.Gadget != null ? args.Gadget.ID : args.Control.ID;
            // Keyed "followmember", so a grid with many rows registers the hover setup only once.
            args.ScriptSite.RegisterOneTimeScript("followmember", "V1Next.Gadgets.FollowMember.HoverInitialize($id(#), '.follow-member-link')", modalId);

            var urlHelper = Locator.Resolve<IUrlHelper>();
            var localizerResolver = Locator.Resolve<ILocalizerResolver>();
            var followMemberLink = new V1Link("follow-member-link")
            {
                Href = "#!",
                Title = localizerResolver.Resolve("Link'Follow'Member")
            };

            followMemberLink.Attributes.Add("data-follow-url", urlHelper.Action("Follow", "Member", new {oid = args.Asset.Oid.Token}));
            followMemberLink.Attributes.Add("data-unfollow-url", urlHelper.Action("Unfollow", "Member", new {oid = args.Asset.Oid.Token}));

            var context = Locator.Resolve<IContextManager>();
            var followers = args.Asset.GetAttributeValues("Followers");

            // If the logged-in member's context is in the row's Followers, the link starts in the
            // following state.
            if (followers.Contains(context.MemberContext))
            {
                followMemberLink.AddClass("following-member");
                followMemberLink.Title = localizerResolver.Resolve("Link'Unfollow'Member");
            }

            var followSvg = new V1Svg(new IconModel("follow"));
            var unfollowSvg = new V1Svg(new IconModel("unfollow"));

            followMemberLink.Add(followSvg);
            followMemberLink.Add(unfollowSvg);

            return followMemberLink;
        }
    }
}
