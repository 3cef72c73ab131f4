/*
 * Registers roadmapping services with StructureMap. Every ITransformRoadmapData type in the
 * UpgradeTransforms namespace is scanned in, and UpgradeTransformer receives all of them as its
 * transform list. The roadmapping and team forecast data services are built once per HTTP request,
 * with the user profile as their IProfile.
 */
using System.Collections.Generic;
using StructureMap;
using ElviRa.Profile;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config.Profile;
using ElviRa.Web.Controllers;
using ElviRa.Web.DomainServices.Roadmapping.UpgradeTransforms;

namespace ElviRa.Web.DomainServices.Roadmapping {
    public class RoadmappingRegistry : Registry {
        public RoadmappingRegistry() {

            Scan(scanner => {
                scanner.TheCallingAssembly();
                // The namespace is derived from this class's own, so moving the registry changes
                // which types are scanned; UpgradeTransformer sits outside it and so is not added
                // to its own list.
                scanner.IncludeNamespace(string.Format("{0}.UpgradeTransforms", this.GetType().Namespace));
                scanner.AddAllTypesOf<ITransformRoadmapData>();
            });

            For<UpgradeTransformer>()
                .Use<UpgradeTransformer>()
                .Ctor<IEnumerable<ITransformRoadmapData>>().Is(ctx => ctx.GetAllInstances<ITransformRoadmapData>());

            For<IRoadmappingData>()
                .HttpContextScoped()
                .Use<RoadmappingData>()
                .Ctor<IProfile>().Is(ctx => ctx.GetInstance<UserProfile>());

            For<ITeamForecastData>()
                .HttpContextScoped()
                .Use<TeamForecastData>()
                .Ctor<IProfile>().Is(ctx => ctx.GetInstance<UserProfile>());
        }
    }
}
