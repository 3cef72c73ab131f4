/*
 * Defines a shared base for the header and footer parts of the site-design screen, plus the header
 * subclass. The base's InternalRender puts, in one fieldset titled by the subclass's LegendText,
 * the subclass's image uploader followed by the result of its SafeGetHtml. The header's
 * SafeGetHtml calls GetHtml with header values and turns any exception into an exception gadget.
 * GetHtml builds a fieldset with the hidden secret, a note, an HTML textarea holding the current
 * template, and reset, preview and save buttons whose client calls are named from the section
 * string.
 */
using System;
using System.Web.UI;
using ElviRa.Web.Controls;
using ElviRa.Web.Controls.Forms;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaRender {
    public abstract class BaseConfigureIdeasSiteDesignSection<T>: BaseRefreshableRenderer<T> where T : IConfigureIdeasSiteDesignController {
        protected BaseConfigureIdeasSiteDesignSection(string id) : base(id) { }

        /// <summary>
        /// Order is fixed: uploader first, then the HTML editor, both inside the outer fieldset
        /// titled by LegendText.
        /// </summary>
        protected override void InternalRender(HtmlTextWriter writer) {
            V1Fieldset customUrl = new V1Fieldset();
            customUrl.Legend.Text = LegendText;
            customUrl.Add(GetImageUploader());
            customUrl.Add(SafeGetHtml());
            customUrl.Render(writer);
        }

        protected IRenderable GetHtml(string secret, string legend, string note, string previewUrl, string template, string section, bool isCustom) {
            var customHtml = new V1Fieldset();
            V1Hidden activationCode = new V1Hidden { Value = secret };
            activationCode.Attributes.Add("name", "activationCode");//Need this when saving/reseting because the secret can change if the ideas controller is changed
            customHtml.AddControl(activationCode);
            customHtml.Legend.Text = legend;
            customHtml.AddControl(new V1Element(HtmlTextWriterTag.Em) { note });
            var body = new V1Element(HtmlTextWriterTag.Blockquote);
            var html = new V1Textarea();
            html.Attributes.Add("rows", "4");
            html.Attributes.Add("onchange", "V1Next.Gadgets.ConfigureInnovations.HtmlFieldChanged(this,event);");
            html.Attributes.Add("onkeypress", "V1Next.Gadgets.ConfigureInnovations.HtmlFieldKeyPress(this,event);");
            // The textarea carries the section name in _section, and its change and keypress
            // handlers receive the textarea itself and the event.
            html.Attributes.Add("_section", section);
            // The current template is added as the textarea's content.
            html.AddControl(template);
            body.AddControl(html);
            customHtml.AddControl(body);

            var buttonDiv = new GridTable();
            var buttonExtraDiv = buttonDiv.NewRowInDefaultBody();
            // For section "Header" the reset call becomes
            // V1Next.Gadgets.ConfigureInnovations.ResetHeader(#); with # filled from StableKey.
            var resetButton = new FlexibleButton(Controller.ResetToDefaultText) {
                OnClick = Web.ScriptSite.FormatScript(string.Format("V1Next.Gadgets.ConfigureInnovations.Reset{0}(#);", section), StableKey),
                Enabled = isCustom //only allow clicks if it's custom
            };
            buttonExtraDiv.NewCell("button-container").AddControl(resetButton);
            // Preview passes three values in order: StableKey, the preview URL and the secret.
            var previewButton = new FlexibleButton(Controller.PreviewText, ButtonClass.ButtonType.preview) {
                OnClick = Web.ScriptSite.FormatScript(string.Format("V1Next.Gadgets.ConfigureInnovations.Preview{0}(event,#,#,#);", section), StableKey, previewUrl,
                    secret),
                Enabled = true //Always allow preview
            };
            buttonExtraDiv.NewCell("button-container").AddControl(previewButton);

            // Save passes StableKey and the section name itself.
            var saveButton = new FlexibleButton(Controller.SaveText, ButtonClass.ButtonType.confirm) {
                OnClick = Web.ScriptSite.FormatScript(string.Format("V1Next.Gadgets.ConfigureInnovations.Save{0}Template(#, #);", section), StableKey,
                    section),
                //Needs to be re-enabled on change
                Enabled = false
            };
            buttonExtraDiv.NewCell("button-container").AddControl(saveButton);
            customHtml.AddControl(buttonDiv);
            return customHtml;
        }

        protected abstract IRenderable GetImageUploader();
        /// <summary>
        /// Subclasses return their section's editor here; the header version shown catches
        /// exceptions itself.
        /// </summary>
        protected abstract IRenderable SafeGetHtml();
        protected abstract string LegendText { get; }
    }

    public class ConfigureIdeasSiteDesignHeaderRenderer : BaseConfigureIdeasSiteDesignSection<IConfigureIdeasSiteDesignHeaderController> {
        public ConfigureIdeasSiteDesignHeaderRenderer(string id) : base(id) { }
        /// <summary>
        /// The header uploader differs from the footer one only in the gadget type it names.
        /// </summary>
        protected override IRenderable GetImageUploader()
        {
            V1Fieldset imageUploader = new V1Fieldset();
            imageUploader.Legend.Text = "Upload Image";
            GadgetParameters imageUploadGadget = new GadgetParameters { GadgetType = typeof(IdeasHeaderImageUploadGadget) };
            imageUploader.Add(imageUploadGadget.Gadget);
            return imageUploader;
        }

        protected override IRenderable SafeGetHtml()
        {
            try
            {
                return GetHtml(Controller.Secret, Controller.CustomHeaderHtmlLegendText, Controller.CustomHeaderHtmlNote,
                    Controller.PreviewHeaderUrl, Controller.HeaderTemplate, "Header", Controller.IsHeaderTemplateCustom);
            }
            catch (Exception e)
            {
                // Anything thrown while reading header values or building the editor becomes an
                // exception gadget shown instead.
                ExceptionGadget exceptionGadget = new ExceptionGadget(e);
                UIFactory.Default.InjectDependencies(exceptionGadget);
                exceptionGadget.Configure(new GadgetParameters());
                return exceptionGadget;
            }
        }

        protected override string LegendText
        {
            get { return Controller.CustomHeaderLegendText; }
        }
    }
}
