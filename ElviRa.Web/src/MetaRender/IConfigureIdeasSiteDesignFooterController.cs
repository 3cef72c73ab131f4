/*
 * Adds footer editing to the site design contract: legend and note texts, the footer template,
 * whether it is custom, and a preview URL.
 */
using ElviRa.Web.MetaControllers;

namespace ElviRa.Web.MetaRender
{
    public interface IConfigureIdeasSiteDesignFooterController : IConfigureIdeasSiteDesignController, IMetaController
    {
        string CustomFooterLegendText { get; }
        string CustomFooterHtmlLegendText { get; }
        string CustomFooterHtmlNote { get; }

        string FooterTemplate { get; }
        bool IsFooterTemplateCustom { get; }
        string PreviewFooterUrl { get; }
    }
}
