/*
 * True when Security reports no single sign-on, the same test CanSetPasswordController applies.
 */
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers.PredicateControllers
{
    public class UsingElviRaAuthenticationPredicateController : IPredicateController
    {
        public bool Evaluate()
        {
            return !Security.IsSingleSignOn;
        }
    }
}
