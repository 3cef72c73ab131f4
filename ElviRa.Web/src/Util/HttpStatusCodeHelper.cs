using System.Net;
using System.Web;

namespace ElviRa.Web.Util
{
    public static class HttpStatusCodeHelper
    {
        /// <summary>
        /// Turns 401 into 403 for XHR requests or any request with a Referer, so that background
        /// calls are not sent into a login redirect; every other code passes through unchanged.
        /// </summary>
        public static HttpStatusCode DenyUnauthorizedXhrApiRequests(HttpStatusCode errorCode, HttpRequestBase Request) 
        {
            // UL Client does a direct ajax call without a valid session which should not be used for redirecting. Sent Forbidden back to the client.
            if(errorCode == HttpStatusCode.Unauthorized)
            {
                bool isXhrOrReferer = (Request.Headers["x-requested-with"] == "XMLHttpRequest" || 
                    Request.Headers["referer"] != null);

                if(isXhrOrReferer)
                {
                    return HttpStatusCode.Forbidden;
                }
            }
            return errorCode;
        }
    }
}
