/*
 * Resolves the given message through the localizer once, at construction, and exposes the result
 * as a read-only Message.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.Controllers
{
    public class UpdateFieldResult
    {
        public UpdateFieldResult(string message, ILocalizer localizer)
        {
            Message = localizer.Resolve(message);
        }
        
        public string Message { get; private set; }
    }
}
