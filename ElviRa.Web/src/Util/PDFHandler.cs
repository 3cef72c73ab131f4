/*
 * HTTP handler that returns a page as a PDF. It rebuilds the request URL against the local host
 * and drops the pdf.v1/ segment so the URL names the page itself. It then adds a pdf flag, an
 * optional debugger flag, any delegated-auth token cookie and a ticket. PDFConverter renders that
 * URL and the bytes are sent back inline. The page id read from the final URL names the file and,
 * through localization, the document title.
 */
using System;
using System.Web;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Util
{
    using ElviRa.Profile;
    using ElviRa.Web.UIMeta;
    
    public class PDFHandler : BaseUIHandler
    {
        protected override void Authenticate() {}

        protected override void InternalProcessRequest(HttpContext context)
        {
            // Scheme and host fall back to the incoming request when no local value is set; the
            // port always comes from LocalHostPort.
            var uriBuilder = new UriBuilder(context.Request.Url)
            {
                Scheme = LocalHostScheme ?? context.Request.Url.Scheme,
                Host = LocalHostName ?? context.Request.Url.Host,
                Port = LocalHostPort
            };

            // Example: the path /app/pdf.v1/Page.aspx becomes /app/Page.aspx; the match ignores
            // case.
            uriBuilder.Path = uriBuilder.Path.Remove(uriBuilder.Path.IndexOfIgnoringCase("pdf.v1/"), "pdf.v1/".Length);

            var url = uriBuilder.Uri.AbsoluteUri;
            url = V1Url.AddQueryParameter(url, "pdf", "true");
            url = AddPdfDebuggerIfConfigured(url);
            url = AddSamlTokenToUrl(context, url);
            url = Security.AddTicketToUrl(url);

            var pageId = PermaLinkHelper.GetID(url);
            WritePDF(context, PDFConverter.ConvertToPDF(url, GetDocumentTitle(pageId)), GetFilename(pageId));
        }

        private string AddPdfDebuggerIfConfigured(string url)
        {
            return Utility.Configuration.GetBool("PdfDebugger", false) ?
                V1Url.AddQueryParameter(url, "pdfdebugger", "true") :
                url;
        }

        private static string AddSamlTokenToUrl(HttpContext context, string url)
        {
            // The opentoken cookie is passed on as a query parameter only when delegated
            // authentication is on.
            var opentoken = context.Request.Cookies.Get("opentoken");
            if (opentoken != null && Security.IsDelegatedAuth)
            {
                url = V1Url.AddQueryParameter(url, "opentoken", opentoken.Value);
            }
            return url;
        }
        
        private static void WritePDF(HttpContext context, byte[] pdf, string filename)
        {
            var response = context.Response;
            response.ContentType = "application/pdf";
            response.AddHeader("Content-Disposition", "inline; filename=\"" + filename + "\"");
            response.BinaryWrite(pdf);
        }

        private static string GetFilename(string pageId)
        {
            // Falls back to "ElviRa.pdf" when no page ID can be derived from the URL.
            return (pageId ?? "ElviRa") + ".pdf";
        }

        /// <summary>
        /// An existing Page entity gives its Title, or its ID when the title is null; otherwise the
        /// raw page id is used. Example: an id whose page is titled Backlog resolves
        /// Backlog'PageTitle, then appends a space and the PageTitleSuffix text.
        /// </summary>
        private static string GetDocumentTitle(string pageId)
        {
            if (pageId == null)
            {
                return "ElviRa";
            }

            var title = pageId;
            if (Global.SystemEntitySpace.Exists<Page>(pageId))
            {
                var thisPage = Global.SystemEntitySpace.Get<Page>(pageId);
                title = thisPage.Title ?? thisPage.ID;
            }

            var pageTitle = Global.Loc.Resolve(title + "'PageTitle");
            var titleSuffix = Global.Loc.Resolve("PageTitleSuffix");
            return pageTitle + " " + titleSuffix;
        }
    }
}
