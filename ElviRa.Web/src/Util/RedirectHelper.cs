/*
 * Decides where a hidden page should send the user, returning null when the page may be shown.
 */
using ElviRa.Web.MetaControllers;
using ElviRa.Web.MetaControllers.PredicateControllers;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Util
{
    public sealed class RedirectHelper
    {
        private RedirectHelper()
        {
        }

        public static Page GetRedirection(Page page, IPredicateEvaluator predicateEvaluator, IVisibilityManager visiblityManager, out bool permanent)
        {
            permanent = false;

            // Legacy pages always redirect permanently to their RedirectIfInvisible, which may be
            // null.
            if (page is LegacyPage)
            {
                permanent = true;
                return page.RedirectIfInvisible;
            }

            MenuItem current = page;
            MenuItem redirector = null;
            while (current != null)
            {
                // Hidden means not visible, or a VisibleIf predicate that evaluates false (&&
                // binds before ||). The walk goes up to the root, so the highest hidden ancestor
                // wins: if both a page and its root are hidden, the root's target is used.
                if (!visiblityManager.IsVisible(current) || current.VisibleIf != null && !predicateEvaluator.Evaluate(current.VisibleIf))
                {
                    redirector = current;
                }
                current = MenuHelpers.ParentOf(current);
            }

            if (redirector != null)
            {
                Page rerouteTarget = redirector.RedirectIfInvisible;

                if (rerouteTarget == null)
                {
                    throw new RedirectorMissingRedirectionException(redirector);
                }

                if (rerouteTarget == page)
                {
                    throw new RedirectToSelfRedirectionException(redirector, page);
                }

                return rerouteTarget;
            }

            return null;
        }
    }
}
