/*
 * Builds the release scheduling view model. The localizer is kept, but Build returns a fresh model
 * whose dictionary is null.
 */
using ElviRa.Web.ModelBuilders;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models.ReleaseScheduling
{
    public class ReleaseSchedulingViewModelBuilder : IBuildAViewModel<ReleaseSchedulingViewModel>
    {
        private readonly ILocalizer _localizer = null;

        public ReleaseSchedulingViewModelBuilder(ILocalizer localizer)
        {
            _localizer = localizer;
        }

        public ReleaseSchedulingViewModel Build()
        {
            return new ReleaseSchedulingViewModel();
        }
    }
}
