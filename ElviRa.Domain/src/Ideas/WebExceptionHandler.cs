/*
 * Turns a failed Ideas HTTP call into domain exceptions and throws on every path. With no response
 * it logs the error and throws a generic server error, and a 404 becomes a not-found error naming
 * the asset type. A 400 body is parsed as JSON, and each string in its "Errors" list becomes one
 * DataException inside a MultipleException. Any other status logs the response body and then
 * throws the server error.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace ElviRa.Domain.Ideas
{
    public static class WebExceptionHandler
    {
        public static void HandleWebException(this WebException webException, IAssetType assetType, IExceptionLogger logger)
        {
            var response = webException.Response as HttpWebResponse;
            if (response == null)
            {
                logger.Log(webException);
                throw new DataException("Violation'Ideas'Server Error", webException);
            }
            HttpStatusCode statusCode = response.StatusCode;
            switch (statusCode)
            {
                // Not-found and bad-request errors are not logged here.
                case HttpStatusCode.NotFound:
                    throw new DataException("Violation'Ideas'NotFound'" + assetType.Token);
                case HttpStatusCode.BadRequest:
                    throw new MultipleException(response.GetExceptions(logger));
            }
            LogTheException(webException, response, logger);
            throw new DataException("Violation'Ideas'Server Error", webException);
        }

        /// <summary>
        /// If reading the body fails, the original exception is logged instead of one wrapping the
        /// body.
        /// </summary>
        private static void LogTheException(Exception e, HttpWebResponse response, IExceptionLogger logger)
        {
            try
            {
                logger.Log(new IdeasException(response.GetBody(), e));
            }
            catch
            {
                logger.Log(e);
            }
        }

        private static DataException[] GetExceptions(this HttpWebResponse response, IExceptionLogger logger)
        {
            try
            {
                var body = response.GetBody();
                var parsed = (IDictionary)Utility.Json.Default.Parse(body);
                return ((IEnumerable)parsed["Errors"]).Cast<string>().Select(error => new DataException("Violation'Ideas'" + error)).ToArray();
            }
            catch (Exception e)
            {
                logger.Log(e);
                throw new DataException("Violation'Ideas'Server Error", e);
            }
        }

        private static string GetBody(this HttpWebResponse response)
        {
            // Without a Content-Encoding header the body is decoded with Encoding.Default.
            using (var stream = response.GetResponseStream())
            // ReSharper disable AssignNullToNotNullAttribute
            using (var reader = new StreamReader(stream, string.IsNullOrEmpty(response.ContentEncoding) ? Encoding.Default : Encoding.GetEncoding(response.ContentEncoding)))
            // ReSharper restore AssignNullToNotNullAttribute
            {
                return reader.ReadToEnd();
            }
        }
    }
}
