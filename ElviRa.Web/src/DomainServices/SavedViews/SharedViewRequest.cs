/*
 * Takes the "SavedView" query parameter from a request URI as the payload id; IsLoadable is true
 * only when that value is not null.
 */
using Newtonsoft.Json;
using System;

namespace ElviRa.Web.DomainServices.SavedViews
{
    public class SharedViewRequest
    {
        public const string TargetKey = "SavedView";

        public SharedViewRequest(System.Uri requestUri)
        {
            V1Url url = new V1Url(requestUri);
            this.PayloadId = url.Parameters[TargetKey];
        }

        public bool IsLoadable() => PayloadId != null;
        public string PayloadId { get; }
    }
}
