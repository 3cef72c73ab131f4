/*
 * True only when Security reports that the session is not single sign-on.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class CanSetPasswordController : IPredicateController
    {
        public bool Evaluate()
        {
            return !Security.IsSingleSignOn;
        }
    }
}
