/*
 * Adds header editing to the site design contract: legend and note texts, the header template,
 * whether it is custom, and a preview URL.
 */
using ElviRa.Web.MetaControllers;

namespace ElviRa.Web.MetaRender
{
    public interface IConfigureIdeasSiteDesignHeaderController : IConfigureIdeasSiteDesignController, IMetaController
    {
        string CustomHeaderLegendText { get; }
        string CustomHeaderHtmlLegendText { get; }
        string CustomHeaderHtmlNote { get; }

        string HeaderTemplate {get;}
        bool IsHeaderTemplateCustom { get; }
        string PreviewHeaderUrl { get; }
    }
}
