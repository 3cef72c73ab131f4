/*
 * Supplies the one applicator for the environment MVR test-set suite filter, joining the context
 * asset resolver with the EnvironmentMVR suite Include modifier in a new DefaultApplicator.
 */
using ElviRa.Web.Filters;
using ElviRa.Web.Filters.Applicators;
using ElviRa.Web.Filters.Modifiers;
using ElviRa.Web.Filters.Resolvers;

namespace ElviRa.Web.Util.Filters
{
    partial class ApplicatorManager
    {
        [ApplicatorName("EnvironmentMVR/TestSets/Suite/Include/AssetContext")]
        internal static IFilterApplicator EnvironmentMVR_TestSets_Suite_Include_AssetContext(IFilterMeta filterMeta)
        {
            return new DefaultApplicator(
                ResolverManager.Default.Context.Asset(filterMeta),
                ModifierManager.EnvironmentMVR.TestSet.Suite.Include());
        }
    }
}
