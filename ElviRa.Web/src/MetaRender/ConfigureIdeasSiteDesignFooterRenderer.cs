/*
 * Supplies the footer part of the site-design screen to the shared section base: an upload
 * fieldset holding the footer image upload gadget, the footer HTML editor, and the footer legend
 * text.
 */
using System;
using System.Web.UI;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaRender
{
    public class ConfigureIdeasSiteDesignFooterRenderer : BaseConfigureIdeasSiteDesignSection<IConfigureIdeasSiteDesignFooterController>
    {
        public ConfigureIdeasSiteDesignFooterRenderer(string id) : base(id)
        {
        }

        protected override IRenderable GetImageUploader()
        {
            V1Fieldset imageUploader = new V1Fieldset();
            imageUploader.Legend.Text = "Upload Image";
            GadgetParameters imageUploadGadget = new GadgetParameters { GadgetType = typeof(IdeasFooterImageUploadGadget) };
            imageUploader.Add(imageUploadGadget.Gadget);
            return imageUploader;
        }

        protected override IRenderable SafeGetHtml()
        {
            try
            {
                // Passing "Footer" as section makes GetHtml name the client calls ResetFooter,
                // PreviewFooter and SaveFooterTemplate and put "Footer" in the textarea's _section
                // attribute.
                return GetHtml(Controller.Secret, Controller.CustomFooterHtmlLegendText, Controller.CustomFooterHtmlNote,
                    Controller.PreviewFooterUrl, Controller.FooterTemplate, "Footer", Controller.IsFooterTemplateCustom);
            }
            catch (Exception e)
            {
                // Any exception while reading footer values or building the editor is shown as an
                // exception gadget in its place, so the rest of the section still renders.
                ExceptionGadget exceptionGadget = new ExceptionGadget(e);
                UIFactory.Default.InjectDependencies(exceptionGadget);
                exceptionGadget.Configure(new GadgetParameters());
                return exceptionGadget;
            }
        }

        protected override string LegendText
        {
            get { return Controller.CustomFooterLegendText; }
        }
    }
}
