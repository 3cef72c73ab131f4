/*
 * Grid column that lists a work item's owners as avatar blocks. ModifyQuery adds a subselect on
 * the owners relation carrying name, nickname, inactive flag and avatar, so owners come back with
 * those values loaded. GetCellContents takes up to the first four owners in the order they are
 * returned. It renders each owner's avatar beside a read-only link showing the nickname.
 */
using System.Data;
using System.Linq;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.Controllers;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;

namespace ElviRa.Web
{
    /// <summary>
    /// Extension to the standard ElviRa grid which will display the avatars of the Owners of a workitem along
    /// side of the workitems themselves.
    /// </summary>
    public class OwnerWithAvatar : CustomColumnTerm
    {
        /// <summary>
        /// Caps the number of owner avatars drawn in one cell.
        /// </summary>
        private const int MaxOwnerAvatars = 4;

        private readonly IAttributeDefinition _workitemOwners;
        private readonly IAttributeDefinition _memberName;
        private readonly IAttributeDefinition _memberNickname;
        private readonly IAttributeDefinition _memberIsInactive;
        private readonly IAttributeDefinition _memberAvatar;


        public OwnerWithAvatar(Profile.IProfile config) : base(config, "AssetTypes")
        {
            // All five definitions are resolved once, at construction.
            _workitemOwners = Meta.GetAttributeDefinition("Workitem.Owners");
            _memberName = Meta.GetAttributeDefinition("Member.Name");
            _memberNickname = Meta.GetAttributeDefinition("Member.Nickname");
            _memberIsInactive = Meta.GetAttributeDefinition("Member.IsInactive");
            _memberAvatar = Meta.GetAttributeDefinition("Member.Avatar");
        }

        public override void ModifyQuery(IQuery2 query)
        {
            // The owners subselect has to carry the member attributes that GetCellContents reads
            // from each related asset.
            var wi2o = query.SubSelect(_workitemOwners);
            wi2o.Select(_memberName);
            wi2o.Select(_memberNickname);
            wi2o.Select(_memberIsInactive);
            wi2o.Select(_memberAvatar);
        }

        public override V1ControlRenderer GetCellContents(CellArguments args)
        {
            var textLinkBuilder = Locator.Resolve<ITextLinkBuilder>();
            var urlHelper = Locator.Resolve<IUrlHelper>();
            var avatarContainer = new V1Div();
            var owners = args.Asset.GetRelatedAssets(_workitemOwners);

            // Show at most four owners, followed by an ellipsis when there are more
            var truncatedOwners = owners.Take(MaxOwnerAvatars);

            foreach (var owner in truncatedOwners)
            {
                var ownerOid = owner.Oid;
                // The closed state is passed to the link builder along with the owner's oid and
                // nickname.
                bool ownerClosed = Helper.IsClosed(owner);
                // The nickname is displayed, not the Name attribute.
                var ownerName = owner.GetAttributeValue(_memberNickname).ToString();
                var ownerAvatarId = owner.GetAttributeValue(_memberAvatar).ToString();
                avatarContainer.AddControl(
                    new V1Div("avatar-block")
                    {
                        new V1Avatar(urlHelper.Avatar(ownerAvatarId)),
                        textLinkBuilder.CreateReadOnlyControl(ownerOid, ownerName, ownerClosed)
                    });
            }

            // With six owners, four blocks are drawn, followed by "...". With four or fewer, an
            // empty string is added instead.
            avatarContainer.AddControl(owners.Count > MaxOwnerAvatars ? "..." : "");

            return avatarContainer;
        }
    }
}
