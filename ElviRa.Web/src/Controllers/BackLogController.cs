/*
 * Renders the backlog page; when a filterByEpic value is given, it is first saved to the epic
 * filter of the task/test list before the view is returned.
 */
using System;
using System.Web.Mvc;
using ElviRa.ServiceLocator;
using ElviRa.Web.Filters;
using ElviRa.Web.Framework;
using ElviRa.Web.Util;
using ElviRa.Web.Util.Filters;

namespace ElviRa.Web.Controllers {
    public class BackLogController : IceNineController {
        /// <summary>
        /// Lazy, so the filter meta is resolved from the locator only when Page actually receives
        /// an epic value.
        /// </summary>
        private readonly Lazy<IFilterMeta> _filterMeta;

        public BackLogController() {
            _filterMeta = new Lazy<IFilterMeta>(Locator.Resolve<IFilterMeta>);
        }

        public ViewResult Page(string filterByEpic) {
            if (filterByEpic != null) {
                var epicFilter = ResolverManager.Planning.WorkitemPlanning.TaskTestList.Filter.Epic(_filterMeta.Value);
                epicFilter.SaveValue(filterByEpic);
            }

            return View();
        }
    }
}
