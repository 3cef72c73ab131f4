/*
 * Declares Visiblity, a plain holder of four visibility flags for epics, stories, defects and test
 * sets, and IssuesIterationPlanningController, whose Page action returns its default view.
 */
using System.Web.Mvc;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.DomainServices.IterationScheduling;
using ElviRa.Web.Filters;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;
using ElviRa.Web.Models.IterationScheduling;
using ElviRa.Web.Util;
using ElviRa.Web.Util.Filters;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Controllers
{
    public class Visiblity
    {
        public bool EpicsVisible { get; set; }
        public bool StoriesVisible { get; set; }
        public bool DefectsVisible { get; set; }
        public bool TestSetsVisible { get; set; }
    }

    public class IssuesIterationPlanningController : IceNineController
    {
        public ViewResult Page()
        {
            return View();
        }
    }
}
