/*
 * Exception filters that turn a matched exception into a 400 response: each subclass picks which
 * exception types count, and the shared OnException rewrites the ExceptionResult that an earlier
 * filter left in context.Result. When no ExceptionResult is present, nothing changes.
 */
using System;
using System.Net;
using System.Web.Mvc;

namespace ElviRa.Web.Framework {
    [Serializable]
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class, AllowMultiple = true)]
    public abstract class HandleArgumentErrorAttributeBase : FilterAttribute, IExceptionFilter {
        protected abstract bool ShouldHandle(ExceptionContext context);

        public void OnException(ExceptionContext context) {
            if (context.Result is ExceptionResult result && this.ShouldHandle(context)) {
                result.StatusCode = () => HttpStatusCode.BadRequest;
                result.ErrorMessage = exception => "Bad Request";
                // The logging callback is replaced with one that returns null, so these client
                // errors yield no reference string; the message is fixed and not localized.
                result.Log = (ctx, ex) => null;
            }
        }
    }

    public class HandleMetaErrorAttribute : HandleArgumentErrorAttributeBase {
        protected override bool ShouldHandle(ExceptionContext context) {
            var exception = context.Exception;
            return exception is MetaException || exception is OidException;
        }
    }
    public class HandleFormatErrorAttribute : HandleArgumentErrorAttributeBase {
        protected override bool ShouldHandle(ExceptionContext context) =>
            context.Exception is FormatException;
    }
    public class HandleArgumentErrorAttribute : HandleArgumentErrorAttributeBase {
        protected override bool ShouldHandle(ExceptionContext context) =>
            context.Exception is ArgumentException;
    }
}
