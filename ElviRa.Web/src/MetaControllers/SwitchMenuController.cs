/*
 * Chooses which of a switch menu's candidate menus to show: the first one the visibility manager
 * reports as visible. The entity and the visibility manager are both set through setters before
 * Menu is read.
 */
using System.Linq;
using ElviRa.Web.Injection;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.MetaControllers
{
	public class SwitchMenuController : IMetaController, INeedEntity, INeedVisibilityManager
	{
		private SwitchMenu _menu;
		private IVisibilityManager _visibilityManager;

		public ElviRa.EntityStorage.IEntity Entity { set { _menu = (SwitchMenu) value; } }

		public IVisibilityManager VisibilityManager { set { _visibilityManager = value; } }

		public Menu Menu
		{
			// The order of the candidates sets the priority, and First throws
			// InvalidOperationException when none is visible.
			get { return _menu.Candidates.First(IsVisible); }
		}

		private bool IsVisible(MenuItem item)
		{
			return _visibilityManager.IsVisible(item);
		}
	}
}
