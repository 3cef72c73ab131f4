/*
 * Exposes the entity handed in through the Entity setter as a NewDashboardEntity via
 * MvcRoutingInfo; setting any other entity type fails the cast immediately.
 */
using ElviRa.EntityStorage;
using ElviRa.Web.Injection;
using ElviRa.Web.MetaControllers;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.Controllers
{
    public class NewDashboardEntityController : IMetaController, INeedEntity
    {
        // Injected
        private NewDashboardEntity _entity;

        public IEntity Entity
        {
            set { _entity = (NewDashboardEntity)value; }
        }

        public NewDashboardEntity MvcRoutingInfo
        {
            get { return _entity; }
        }
    }
}
