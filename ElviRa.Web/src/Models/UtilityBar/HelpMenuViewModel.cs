/*
 * Carries the help menu option for the utility bar's view.
 */
using ElviRa.Web.Models.UI;

using ElviRa.Utility;

namespace ElviRa.Web.Models.UtilityBar {
	public class HelpMenuViewModel {
		public MenuOption HelpMenu { get; set; }
	}
}
