/*
 * Report overview: a list of report categories and an analytics renderer.
 */
using System.Collections.Generic;
using ElviRa.Web.MetaRender;

namespace ElviRa.Web.MetaControllers
{
    public interface IReportOverviewController : IMetaController
    {
        IList<ReportOverviewCategory> Categories { get; }
        IRenderer Analytics { get; }
    }
}
