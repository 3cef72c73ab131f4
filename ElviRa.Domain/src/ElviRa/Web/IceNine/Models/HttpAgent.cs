/*
 * Sends HTTP requests through one UTF-8 WebClient that the agent owns and releases in Dispose.
 * Post submits form values and parses the JSON reply into a dictionary, turning network failures
 * into a logged IdeasCommunicationException. Get appends the activation code as a query parameter
 * and hands back the reply text unparsed.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using ElviRa.Domain.Ideas;
using ElviRa.Utility;

namespace ElviRa.Web.IceNine.Models
{
    public sealed class HTTPAgent : IHTTPAgent
    {
        private readonly IExceptionLogger _log;
        private readonly WebClient _client;

        public HTTPAgent(IExceptionLogger log)
        {
            _log = log;

            _client = new WebClient
                {
                    Encoding = Encoding.UTF8
                };
        }

        public void Dispose()
        {
            _client.Dispose();
        }

        public IDictionary Post(string url, NameValueCollection parameters)
        {
            byte[] reply;

            try
            {
                // A WebException from the upload is wrapped, logged, and then the wrapper is
                // thrown, so callers see only IdeasCommunicationException.
                reply = _client.UploadValues(url, "POST", parameters);
            }
            catch (WebException webException)
            {
                var exception = new IdeasCommunicationException(webException);

                _log.Log(exception);

                throw exception;
            }

            // The reply bytes are decoded with the client's UTF-8 encoding.
            var replyString = _client.Encoding.GetString(reply);
            var createdIdea = (IDictionary)Json.Default.Parse(replyString);

            return createdIdea;
        }

        public object Get(string url, string activationCode)
        {
            // Unlike Post, failures here are neither wrapped nor logged, and the object returned
            // is the raw reply string.
            var reply = _client.DownloadData(string.Format("{0}?ActivationCode={1}", url, activationCode));
            var jsonString = _client.Encoding.GetString(reply);

            return jsonString;
        }
    }
}
