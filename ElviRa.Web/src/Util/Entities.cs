/*
 * Looks up UI entities by id in two spaces. System-space lookups (settings, menus, pages) return
 * null when the id is absent. User-space lookups (settings customization, page visits) create a
 * new entity instead.
 */
using ElviRa.EntityStorage;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.Util {
	public class Entities {
		private readonly IEntitySpace _systemSpace, _userSpace;

		public Entities(IEntitySpace systemSpace, IEntitySpace userSpace) {
			_systemSpace = systemSpace;
			_userSpace = userSpace;
		}

		private E System<E>(string id) where E : class, IEntity {
			if(!_systemSpace.Exists<E>(id)) return null;
			return _systemSpace.Get<E>(id);
		}

		private E User<E>(string id) where E : class, IEntity {
			// A missing id yields a new entity from New, not the null that System returns.
			if(!_userSpace.Exists<E>(id)) return _userSpace.New<E>(id);
			return _userSpace.Get<E>(id);
		}

		public UserSettings SystemSettings {
			get { return System<UserSettings>("DefaultUserSettings"); }
		}

		public UserSettingsCustomization UserSettings {
			get { return User<UserSettingsCustomization>("DefaultUserSettings.Customization"); }
		}

		public Menu Menu(string id) {
			return System<Menu>(id);
		}

		public SwitchMenu SwitchMenu(string id) {
			return System<SwitchMenu>(id);
		}

		public Page Page(string id) {
			return System<Page>(id);
		}

		public PageVisit PageVisit(string id) {
			return User<PageVisit>(id);
		}
	}
}
