/*
 * Wraps the app chrome view model, passed in at construction, so a view can reach it.
 */
using ElviRa.Utility;
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.Models.UtilityBar
{
	public class MiscViewModel
	{
		public MiscViewModel(AppChromeViewModel appChromeViewModel)
		{
			this.AppChromeViewModel = appChromeViewModel;
		}

		public AppChromeViewModel AppChromeViewModel { get; set; }
	}
}
