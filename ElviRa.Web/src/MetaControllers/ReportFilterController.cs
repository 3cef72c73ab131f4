/*
 * Exposes a report filter's ID, floating flag and item paths to the UI. The base class reads all
 * three from an abstract Filter that subclasses supply. ReportFilterController uses the injected
 * filter entity itself and has no meta context, while ReportFilterInstanceController looks up the
 * referenced filter in the system space on each access and uses the instance's ID as the meta
 * context.
 */
using System;
using ElviRa.EntityStorage;
using ElviRa.Meta;
using ElviRa.Web.Filters;
using ElviRa.Web.Injection;
using ElviRa.Web.MetaRender;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.MetaControllers
{
    public abstract class ReportFilterControllerBase<EntityType> : IReportFilterController, INeedEntity where EntityType : IEntity
    {
        protected EntityType _entity;
        protected abstract ReportFilter Filter
        {
            get;
        }

        #region IMetaController Members

        public IEntity Entity
        {
            set { _entity = (EntityType)value; }
        }

        #endregion

        #region IReportFilterController Members

        /// <summary>
        /// Null by default; the instance controller returns the instance ID so separate instances
        /// of one filter get separate contexts.
        /// </summary>
        public virtual string FilterMetaContext
        {
            get { return null; }
        }

        public String FilterID
        {
            get { return Filter.ID; }
        }

        public Boolean IsFloatingFilter
        {
            get { return Filter.Floating; }
        }

        /// <summary>
        /// Returns the filter's own item collection rather than a copy.
        /// </summary>
        public Vector<string> GetFilterItemsPaths()
        {
            return Filter.FilterItems;
        }

        #endregion
    }

    public class ReportFilterInstanceController : ReportFilterControllerBase<ReportFilterInstance>, INeedSystemEntitySpace
    {
        private IEntitySpace _systemEntitySpace;

        private ReportFilterInstance Instance
        {
            get { return _entity; }
        }

        protected override ReportFilter Filter
        {
            // Looked up again on every access, so FilterID, IsFloatingFilter and
            // GetFilterItemsPaths each fetch the filter; the system space must be injected first.
            get { return _systemEntitySpace.Get<ReportFilter>(Instance.ReportFilterID); }
        }

        public override string FilterMetaContext
        {
            get { return Instance.ID; }
        }

        public IEntitySpace SystemEntitySpace
        {
            set { _systemEntitySpace = value; }
        }
    }

    public class ReportFilterController : ReportFilterControllerBase<ReportFilter>
    {
        protected override ReportFilter Filter
        {
            get { return _entity; }
        }
    }
}
