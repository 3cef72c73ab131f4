/*
 * Posts a changed expression as JSON to the URL the caller passes in. OnExpressionChanged fetches
 * the expression through the retriever and sets up a UTF-8 WebClient with a JSON content type.
 * Upload then either sends the body asynchronously or, when RunSilent is set, disposes the client
 * without sending anything.
 */
using System;
using System.Net;
using System.Text;
using ElviRa.Eventing;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Util;

namespace ElviRa.Web.Eventing
{
    public class ExpressionChangedWebHook
    {
        private readonly IExpressionRetriever _retriever;

        public ExpressionChangedWebHook(IExpressionRetriever retriever)
        {
            _retriever = retriever;
        }

        public void OnExpressionChanged(ExpressionEventArgs args, string url)
        {
            var expression = _retriever.Retrieve(args.ExpressionOid, args.Service);

            var client = new WebClient()
            {
                Encoding = Encoding.UTF8,
            };
            client.Headers.Add("Content-Type", "application/json");

            Upload(client, new Uri(url), WebRequestMethods.Http.Post, expression.ToJsonString());
        }

        private static void Upload(WebClient client, Uri address, string method, string data)
        {
            // No need to clutter up logs during UAT, continuous integration, etc.
            if (Config.AppSettings.RunSilent) {
                client.Dispose();
            }
            else {
                // Disposal happens in the completion handler so the client stays alive until the
                // asynchronous upload has finished.
                client.UploadStringCompleted += (sender, e) =>
                {
                    client.Dispose();
                };
                client.UploadStringAsync(address, method, data);
            }
        }
    }
}
