/*
 * Gives the client a flat list of navigation options plus a SHA-256 hash of that list, so an
 * unchanged list need not be sent again. GetNavigationOptions gathers admin, report, home, member
 * and process menu options, gives each a breadcrumb, and sorts them. It then appends the sidebar
 * rooms options, serializes the list to JSON and hashes the text. The options go out only when
 * this hash differs from the one the client sent. Breadcrumbs are written onto the repository's
 * option objects before serialization, so they are part of the hashed text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Framework;
using ElviRa.Web.MetaControllers;
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.Controllers
{
    public class NavigationOptionsController : IceNineController
    {
        private readonly IMenuOptionRepository _repository;
        private readonly IMenuControllerFactory _menuControllerFactory;
        public NavigationOptionsController(IMenuOptionRepository repository, IMenuControllerFactory menuControllerFactory)
        {
            _repository = repository;
            _menuControllerFactory = menuControllerFactory;
        }


        public JsonResult GetNavigationOptions()
        {
            // A missing hashString parameter is null, which never equals the 64-character computed
            // hash, so a first request always receives the options.
            string hashString = Request.Params["hashString"];
            var options = GetAllMenuOptions();
            var roomsSidebarOptions = GetRoomsSidebarOptions();
            // The rooms options are appended after GetAllMenuOptions has sorted its list, so they
            // stay at the end in their own order.
            options.AddRange(roomsSidebarOptions);
            // The hash covers the serialized list in its final order, so a change to any text,
            // breadcrumb or ordering produces a new hash.
            string currentHashString = GetHashString(Newtonsoft.Json.JsonConvert.SerializeObject(options));
            Dictionary<string, object> result = new Dictionary<string, object>{{"hashString", currentHashString }};
            if (currentHashString != hashString)
            {
                    result.Add("options", options);
            }
            return Json(result);
        }

        private static byte[] GetHash(string inputString)
        {
            return CryptoHash.SHA256.ComputeHash(Encoding.UTF8.GetBytes(inputString));
        }

        /// <summary>
        /// Each hash byte becomes two uppercase hex digits, so byte 0x0A gives "0A" and the 32-byte
        /// SHA-256 digest gives 64 characters.
        /// </summary>
        private static string GetHashString(string inputString)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in GetHash(inputString))
                sb.Append(b.ToString("X2"));

            return sb.ToString();
        }


        private IEnumerable<MenuOption> GetRoomsSidebarOptions()
        {

            var columnedMenu = _menuControllerFactory.Get<IColumnedMenuController>("SidebarRoomsMenu",
                NavTypeValues.SideBar, null);
            var options = columnedMenu.ColumnedMenuOption.AllOptions;

            return options;
        }


        private List<MenuOption> GetAllMenuOptions()
        {
            var options = new List<MenuOption>();

            foreach (var adminSubMenu in _repository.AdminMenu.Columns)
            {
                var roomText = adminSubMenu.Text;
                foreach (var adminMenuOption in adminSubMenu.Options)
                {
                    // The ListTypes admin option is skipped together with all of its sub-options.
                    if (adminMenuOption.ID != "MainMenu.Admin.ListTypes")
                    {
                        var adminMenuSubOptions = adminMenuOption.Options;
                        foreach (var item in adminMenuSubOptions)
                        {
                            // The breadcrumb prefix is the column text, so column "A" with
                            // sub-option "B" gives "A / B".
                            item.BreadcrumbString = roomText + " / " + item.Text;
                        }
                        options.AddRange(adminMenuSubOptions);
                    }
                }
            }

            var reportOptions = _repository.ReportsMenu.AllOptions;
            var reportText = _repository.ReportsMenu.Text;
            foreach (var item in reportOptions)
            {
                item.BreadcrumbString = reportText + " / " + item.Text;
            }
            options.AddRange(reportOptions);

            var homeOptions = _repository.HomeMenu.AllOptions;
            var homeMenuText = _repository.HomeMenu.Text;
            foreach (var item in homeOptions)
            {
                item.BreadcrumbString = homeMenuText + " / " + item.Text;
            }
            options.AddRange(homeOptions);

            // The case-sensitive Contains drops any member option whose text includes
            // "Preferences". The Where is lazy, so the loop below and AddRange each evaluate it
            // again over the same option objects.
            var memberSubOptions = _repository.MemberMenu.Options.Where(c => !c.Text.Contains("Preferences"));
            var memberText = _repository.MemberMenu.Text;
            foreach (var item in memberSubOptions)
            {
                item.BreadcrumbString = memberText + " / " + item.Text;
            }

            options.AddRange(memberSubOptions);

            // Process menus use the menu's own text as the breadcrumb prefix, not the text of each
            // column.
            foreach (var pnMenuItem in _repository.ProcessMenus)
            {

                var roomText = pnMenuItem.Text;
                foreach (var adminSubMenu in pnMenuItem.Columns)
                {
                    var adminMenuOptions = adminSubMenu.Options;
                    foreach (var item in adminMenuOptions)
                    {
                        item.BreadcrumbString = roomText + " / " + item.Text;
                    }
                    options.AddRange(adminMenuOptions);
                }
            }
            // Only the options gathered here are sorted, by their Text.
            return options.OrderAlphabeticallyBy(item => item.Text).ToList();
        }
    }
}
