/*
 * Builds a menu of the user's team rooms and planning rooms. Each visible group is followed by the
 * pages configured on the rooms menu and then by a spacer. Asset-type visibility is checked once
 * in the constructor. The menu's own hide flags and the room service calls wait in Lazy fields, so
 * the menu entity behind _menu is read only when Options is first built. MenuOptionHelpers then
 * collapses the spacers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Web.Controllers;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Visibility;
using IUrlHelper = ElviRa.Web.Helpers.IUrlHelper;

namespace ElviRa.Web.MetaControllers
{
    public class RoomsMenuController : MenuController
    {
        private static readonly int? RoomsLimit;

        private readonly Lazy<IReadOnlyList<TeamRoomDTO>> _teamRooms;
        private readonly Lazy<IReadOnlyList<PlanningRoomDTO>> _planningRooms;

        private readonly Lazy<bool> _isTeamRoomVisible;
        private readonly Lazy<bool> _isPlanningRoomVisible;

        private IReadOnlyList<TeamRoomDTO> TeamRooms => _teamRooms.Value;
        private IReadOnlyList<PlanningRoomDTO> PlanningRooms => _planningRooms.Value;

        private bool IsTeamRoomVisible => _isTeamRoomVisible.Value;
        private bool IsPlanningRoomVisible => _isPlanningRoomVisible.Value;

        private IUrlHelper UrlHelper { get; }

        /// <summary>
        /// Casts the base menu; throws InvalidCastException if the configured menu is not a
        /// RoomsMenu.
        /// </summary>
        private RoomsMenu RoomsMenu => (RoomsMenu)_menu;

        public RoomsMenuController(
            ITeamRoomService teamRoomService,
            IPlanningRoomService planningRoomService,
            IVisibilityManager visibilityManager,
            IMetaModel meta,
            IUrlHelper urlHelper)
        {
            // Evaluated at once in the constructor, unlike the hide flags, which are read later.
            var isTeamRoomAssetTypeVisible = visibilityManager.IsVisible(meta.GetAssetType("TeamRoom"));
            var isPlanningRoomAssetTypeVisible = visibilityManager.IsVisible(meta.GetAssetType("PlanningRoom"));

            UrlHelper = urlHelper;

            // A group shows only when its asset type is visible and the rooms menu does not hide
            // it.
            _isTeamRoomVisible = new Lazy<bool>(() => isTeamRoomAssetTypeVisible && !RoomsMenu.HideTeamRooms);
            _isPlanningRoomVisible = new Lazy<bool>(() => isPlanningRoomAssetTypeVisible && !RoomsMenu.HidePlanningRooms);

            _teamRooms = new Lazy<IReadOnlyList<TeamRoomDTO>>(() => teamRoomService.GetMyRooms(RoomsLimit));
            _planningRooms = new Lazy<IReadOnlyList<PlanningRoomDTO>>(() => planningRoomService.GetMyRooms(RoomsLimit));
        }

        /// <summary>
        /// Rebuilt on every read, while rooms and visibility come from the cached Lazy values. With
        /// both groups visible, the order before collapsing is team rooms, menu pages, spacer,
        /// planning rooms, menu pages, spacer. The configured pages therefore appear once for each
        /// visible group.
        /// </summary>
        public override IList<MenuOption> Options
        {
            get
            {
                var teamRoomOptions = IsTeamRoomVisible
                    ? GetOptions(TeamRooms)
                    : Enumerable.Empty<MenuOption>();

                var planningRoomOptions = IsPlanningRoomVisible
                    ? GetOptions(PlanningRooms)
                    : Enumerable.Empty<MenuOption>();

                var allOptions = teamRoomOptions.Concat(planningRoomOptions);

                return MenuOptionHelpers.CollapseSpacers(allOptions);
            }
        }

        /// <summary>
        /// Takes both DTO lists through IReadOnlyList covariance. Rooms become avatar options
        /// first, then each page of RoomsMenu.Items becomes an option with its permalink, marked
        /// selected when it equals GetSelectedItem().
        /// </summary>
        private IEnumerable<MenuOption> GetOptions(IReadOnlyList<RoomDTO> rooms)
        {
            var selectedItem = GetSelectedItem();
            return rooms.Select(ToMenuOption)
                .Concat(RoomsMenu.Items.Select(page => MakeOption(page, GetPermalink(page), page == selectedItem)))
                .Append(new MenuOption { Spacer = true });
        }

        /// <summary>
        /// Each room shows its mascot image as its avatar and links to the room asset's show page.
        /// </summary>
        public MenuOption ToMenuOption(RoomDTO room) => new AvatarMenuOption(UrlHelper.Mascot(room.MascotOid))
        {
            Text = room.Name,
            Url = UrlResolver.GetAssetShowUrl(room.Oid),
            CssClass = "compact"
        };
    }
}
