/*
 * Lets a workitem be quick-signed-up for a member using model configuration.
 */
using ElviRa.Models.Configuration;

namespace ElviRa.Agile
{
    public interface ISupportsQuickSignup
    {
        void QuickSignup(IModelConfiguration modelConfiguration, Member member);
    }
}
