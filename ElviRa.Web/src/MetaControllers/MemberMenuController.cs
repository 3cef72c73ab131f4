/*
 * Menu controller whose root option shows the logged-in member's avatar and nickname, while every
 * other item is built by the base controller. The member record is loaded at most once per
 * controller, on first use, through the member service.
 */
using System;
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.MetaControllers
{
    public class MemberMenuController : MenuController, IMemberMenuController
    {
        [AssetType("Member")]
        internal class MemberMenuDTO : DTO
        {
            [AttributeDefinition]
            public Oid Avatar { get; set; }
            [AttributeDefinition]
            public string Nickname { get; set; }
        }

        private readonly Lazy<MemberMenuDTO> _member;
        private MemberMenuDTO Member => _member.Value;

        public MemberMenuController(IMemberService memberService)
        {
            MemberService = memberService;
            // The lookup is bound here but runs only when Member is first read, so building a
            // controller does not query the member.
            _member = new Lazy<MemberMenuDTO>(MemberService.CurrentlyLoggedIn<MemberMenuDTO>);
        }

        private IMemberService MemberService { get; }

        /// <summary>
        /// Hides the base property with a cast, so callers get the avatar-specific type.
        /// </summary>
        public new AvatarMenuOption MenuOption => (AvatarMenuOption) base.MenuOption;

	    protected override MenuOption CreateMenuOption(MenuItem menuItem)
        {
            // Compares by reference, so only the menu entity itself, not a child item, becomes an
            // avatar option.
            if(!ReferenceEquals(menuItem, _menu))
                return base.CreateMenuOption(menuItem);

            return new AvatarMenuOption(MemberService.Avatar(Member.Avatar.Token));
        }

        protected override void AugmentMenuOption<T>(MenuOption option, MenuItem menuItem, IMenuItemController menuItemController)
        {
            // The base implementation is not called, so child items get no augmentation from this
            // override.
            if (ReferenceEquals(menuItem, _menu))
                option.Text = Member.Nickname;
        }
    }
}
