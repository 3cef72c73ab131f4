/*
 * Exception filters that map particular exception types to HTTP status codes and a localized
 * message. Each subclass supplies ShouldHandle and StatusCode, and OnException applies them to the
 * ExceptionResult already in context.Result, so these filters depend on a broader handler having
 * run first and do nothing otherwise. For example, a SecurityException yields 403, an
 * AssetMissingException 404 and a V1Exception 410.
 */
using System;
using System.Net;
using System.Web.Mvc;

using ElviRa.Localization;
using ElviRa.ServiceLocator;

namespace ElviRa.Web.Framework {
    [Serializable]
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class, AllowMultiple = true)]
    public abstract class HandleErrorAttributeBase : FilterAttribute, IExceptionFilter {
        protected abstract bool ShouldHandle(ExceptionContext context);

        protected abstract HttpStatusCode StatusCode();

        public void OnException(ExceptionContext context) {
            if (context.Result is ExceptionResult result && this.ShouldHandle(context)) {
                // The method itself is stored, so the status is read when the result invokes it,
                // not here.
                result.StatusCode = this.StatusCode;
                result.ErrorMessage = LocalizeMessage;
                result.Log = (ctx, ex) => null;
            }
        }

        /// <summary>
        /// The exception's Message is the lookup key, and the localizer resolver is fetched from
        /// the service locator on every call.
        /// </summary>
        protected static string LocalizeMessage(Exception exception) =>
            Locator.Resolve<ILocalizerResolver>().Resolve(exception.Message);
    }

    public class HandleDataErrorAttribute : HandleErrorAttributeBase {
        protected override bool ShouldHandle(ExceptionContext context) =>
            context.Exception is DataException;

        protected override HttpStatusCode StatusCode() =>
            HttpStatusCode.BadRequest;
    }

    public class HandleSecurityErrorAttribute : HandleErrorAttributeBase {
        protected override bool ShouldHandle(ExceptionContext context) =>
            context.Exception is SecurityException;

        protected override HttpStatusCode StatusCode() =>
            HttpStatusCode.Forbidden;
    }

    public class HandleAssetMissingErrorAttribute : HandleErrorAttributeBase {
        protected override bool ShouldHandle(ExceptionContext context) =>
            context.Exception is AssetMissingException;

        protected override HttpStatusCode StatusCode() =>
            HttpStatusCode.NotFound;
    }

    public class HandleAllV1ErrorsWithHttpGoneAttribute : HandleErrorAttributeBase {
        protected override bool ShouldHandle(ExceptionContext context) =>
            context.Exception is V1Exception;

        protected override HttpStatusCode StatusCode() =>
            HttpStatusCode.Gone;
    }
}
