/*
 * Returns the meta controller for an entity; IUIFactoryProcessor declares a GetController with the
 * same signature.
 */
using ElviRa.EntityStorage;
using ElviRa.Web.MetaControllers;
using ElviRa.Web.UIMeta;
using ElviRa.Profile;
using ElviRa.Meta;


namespace ElviRa.Web.Util
{
	public interface IEntityControllerFactory
	{
		IMetaController GetController(IEntity entity);
	}

}
