/*
 * Builds the layout body from the bare chrome Razor view. The view receives the page content and a
 * printing model whose print buttons follow the layout controller's print option.
 */
namespace ElviRa.Web.MetaRender {
    public class BarePageLayoutRenderer : BasePageLayoutRenderer<IBarePageLayoutController> {
        protected override Controls.IRenderable CreateLayoutBody() {
            var view = Util.RazorUtility.GetRazorView("MetaRender", "~/Views/MetaRender/bare_chrome.cshtml");
            var vcv = view.ViewContext;
            vcv.ViewData["the_content"] = Content;
            vcv.ViewData["printing"] = new Models.UI.PrintingModel { ShowPrintButtons = _layoutController.HasPrintOption };
            return view;
        }
    }
}
