/*
 * Exposes the entity handed in through the Entity setter as a NewReportEntity via MvcRoutingInfo;
 * setting any other entity type fails the cast immediately.
 */
using ElviRa.EntityStorage;
using ElviRa.Web.Injection;
using ElviRa.Web.MetaControllers;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.Controllers
{
    public class NewReportEntityController : IMetaController, INeedEntity
    {
        // Injected
        private NewReportEntity _entity;

        public IEntity Entity
        {
            set { _entity = (NewReportEntity)value; }
        }

        public NewReportEntity MvcRoutingInfo
        {
            get { return _entity; }
        }
    }
}
