/*
 * Marker attribute whose AllFormKeys property returns the form keys of the request resolved from
 * the service locator, or null when no request is available.
 */
namespace ElviRa.Web.Framework {
    using System;
    using System.Collections.Generic;
    using ServiceLocator;

    public class TrackDirtyOnClientAttribute : System.Attribute {
        public IEnumerable<string> AllFormKeys {
            get {
                var request = Locator.Resolve<IHttpRequest>();
                return request == null ? null : request.AllFormKeys;
            }
        }
    }
}
