/*
 * Builds links into the logged-in member's own asset pages and always opens them in a new window.
 * The entity and the logged-in member are both read at call time.
 */
using ElviRa.Web.Injection;
using ElviRa.Web.Models;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers
{
	public class MemberDetailsLinkController : IMenuItemController, INeedEntity
	{
		private IUrlResolver UrlResolver { get; }
		private IServices Services { get; }
		private MemberDetailsLink MenuItem { get; set; }

		public ElviRa.EntityStorage.IEntity Entity
		{
			set { MenuItem = (MemberDetailsLink)value; }
		}

		public MemberDetailsLinkController(IUrlResolver urlResolver, IServices services)
		{
			UrlResolver = urlResolver;
			Services = services;
		}

		public string GetUrl()
		{
			// With no Action, the link goes to the member's asset summary; otherwise it goes to
			// the named asset view for that same member.
			return MenuItem.Action == null
				? UrlResolver.GetAssetSummaryUrl(Services.LoggedIn)
				: UrlResolver.GetAssetUrl(Services.LoggedIn, MenuItem.Action);
		}

		public DisplayMode DisplayMode => DisplayMode.NewWindow;
	}
}
