/*
 * Passes when quick actions are enabled in the model configuration.
 */
using ElviRa.ServiceLocator;
using ElviRa.Models.Configuration;

namespace ElviRa.Web.Predicates{
    public class QuickActionsEnabledPredicate : Predicate
    {     
        public override bool Evaluate()
        {
            // This local variable hides the inherited Config profile.
            var Config = Locator.Resolve<IModelConfiguration>();
            var quickActions = Config.QuickActions;
            return quickActions.Enabled.Value;
        }
    }
} // end of namespace ElviRa.Web.Predicates
