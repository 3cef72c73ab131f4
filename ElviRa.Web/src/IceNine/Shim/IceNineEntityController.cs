using ElviRa.EntityStorage;
using ElviRa.ServiceLocator;
using ElviRa.Utility;
using ElviRa.Web.Config;
using ElviRa.Web.Injection;
using ElviRa.Web.MetaControllers;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.IceNine.Shim {
	/// <summary>
	/// Shim entity controller.
	/// IceNine controller - controls request lifetime.
	/// MVC is getting the activeType.Typefrom the Global.asax routes entries.
	/// That should be matching one of IceNineEntity.Type
	/// IceNine.Entity
	/// </summary>
	public class IceNineEntityController : IMetaController, INeedEntity {
		IceNineEntity _entity;

		#region IMetaController
		/// <summary>
		/// Entity has been fetched after the instance of Shim Controller.
		/// </summary>
		public IEntity Entity {
			set {
				// The cast throws InvalidCastException if the entity given is not an
				// IceNineEntity.
				_entity = (IceNineEntity)value;
			}
		}

		#endregion

		/// <summary>
		/// Returns null until the Entity setter has been called.
		/// </summary>
		public IceNineEntity MvcRoutingInfo {
			get { return _entity; }
		}
	}
}
