/*
 * Upload gadget for spreadsheet imports. Its frame is the Import.cshtml Razor view, given a
 * full-width, non-scrolling iframe, template download links, whether the import window is open at
 * the current local time, and the window's times text. Posted files go to an XLSImportTool built
 * from the file name. Any exception during import is logged and not rethrown, and an error window
 * widget is placed at the top of the upload form.
 */
using System;
using System.Web;
using ElviRa.Licensing;
using ElviRa.Licensing.Managers;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Import;
using ElviRa.Web.Injection;
using ElviRa.Web.Models.Import;
using ElviRa.Web.Util;
namespace ElviRa.Web.Gadgets
{
    public class XLSUploadGadget : UploadGadgetBase
    {
        private readonly IImportService _importService;
        private readonly ITimeProvider _time;

        public XLSUploadGadget(IImportService importService, ITimeProvider time)
        {
            _importService = importService;
            _time = time;
        }

        public override void PrependToForm(V1Element form)
        {
            form.AddControl(ErrorWindow.CreateWidget());
        }

        protected override ICompositeRenderable RenderFrame()
        {
            var frame = BuildIFrame();
            frame.Attributes.Add("width", "100%");
            // The base frame already set scrolling to "auto"; removing it first leaves "no" as the
            // only value.
            frame.Attributes.Remove("scrolling");
            frame.Attributes.Add("scrolling", "no");
            var viewModel = new ImportPageViewModel
                {
                    BasicUrl = GetBasicTemplateUrl(),
                };
            var advancedUrl = GetAdvancedTemplateUrl();
            // The advanced link is set only when a template name is configured; otherwise the view
            // model keeps its default.
            if (!string.IsNullOrWhiteSpace(advancedUrl))
            {
                viewModel.AdvancedUrl = advancedUrl;
            }
            var dict = new System.Web.Mvc.ViewDataDictionary
                {
                    { "IFrame", frame },
                    { "links", viewModel }, 
                    { "importEnabled", _importService.WindowOpen(_time.LocalNow) },
                    { "importWindowTimes", _importService.WindowTimesText() }
                };
            var html = RazorUtility.GetRazorViewAsString(dict, "~/Views/Import/Import.cshtml");
            return new V1Div { html };
        }

        private static string GetBasicTemplateUrl()
        {
            string value = LicensingSettings.GetConfigurationValue(ConfigurationKey.ClassicImportTemplateName);
            // A configured template name T resolves to StaticPath + "Data/T".
            return Global.StaticPath + "Data/" + value;
        }

        private static string GetAdvancedTemplateUrl()
        {
            string value = LicensingSettings.GetConfigurationValue(ConfigurationKey.AdvancedImportTemplateName);
            if (string.IsNullOrWhiteSpace(value))
            {
                return string.Empty;
            }
            return Global.StaticPath + "Data/" + value;
        }

        protected override void ProcessFile(HttpPostedFile file)
        {
            var importTool = new XLSImportTool(file.FileName, new ImportAttributeModifier(), Global.Services, Global.MetaModel);
            try
            {
                // The posted stream is read directly; nothing is saved to disk here.
                importTool.Import(file.InputStream);
            }
            catch(Exception ex) {
                // Errors are logged and swallowed, so after a failed import the form still
                // renders, with no processing result appended.
                UnhandledException(ex);
            }
        }

        private void UnhandledException(Exception ex)
        {
            LogError(ex);
        }
    }
}
