/*
 * Copies the roadmapping string from a small input holder into the published roadmapping view
 * model; the input class only carries that one settable property.
 */
using ElviRa.Web.Models.RoadMapping;

namespace ElviRa.Web.ModelBuilders {

    public class PublishedRoadmappingViewModelBuilder : IBuildAViewModel<PublishedRoadmappingViewModel> {

        private readonly PublishedRoadmappingViewModelInput _input;

        public PublishedRoadmappingViewModelBuilder(PublishedRoadmappingViewModelInput input) {
            _input = input;
        }

        public PublishedRoadmappingViewModel Build() {
            return new PublishedRoadmappingViewModel {
                Roadmapping = _input.Roadmapping
            };
        }
    }

    public class PublishedRoadmappingViewModelInput {
        public string Roadmapping { get; set; }
    }

}
