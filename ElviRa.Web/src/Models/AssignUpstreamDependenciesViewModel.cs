/*
 * Two view models for assigning dependencies in each direction. Each supplies the gadget profile
 * paths for the item list and the dependency selector. Both depend on EpicBased from the shared
 * base class, which switches every path to its Epic variant.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models {
    public class AssignUpstreamDependenciesViewModel : AssignDependenciesViewModel {
        public AssignUpstreamDependenciesViewModel(IEnumerable<Oid> assets, IEnumerable<IAssetType> validAssetTypes) :
            base(assets, validAssetTypes) {}

        /// <summary>
        /// With EpicBased false this yields ".../AssignUpstream/Items", and with it true
        /// ".../AssignUpstreamEpic/Items"; DependenciesGadgetPath below makes the same switch.
        /// </summary>
        public override string TargetsGadgetPath {
            get { return !EpicBased ? "//Gadgets/Dependencies/AssignUpstream/Items" : "//Gadgets/Dependencies/AssignUpstreamEpic/Items"; }
        }

        public override string DependenciesGadgetPath {
            get { return !EpicBased ? "//Gadgets/Dependencies/AssignUpstream/DependencySelector" : "//Gadgets/Dependencies/AssignUpstreamEpic/DependencySelector"; }
        }
    }

    public class AssignDownstreamDependenciesViewModel : AssignDependenciesViewModel {
        public AssignDownstreamDependenciesViewModel(IEnumerable<Oid> assets, IEnumerable<IAssetType> validAssetTypes) :
            base(assets, validAssetTypes) {}

        /// <summary>
        /// Mirrors the upstream model, changing only the path segment to AssignDownstream or
        /// AssignDownstreamEpic, so the two classes must be kept in step.
        /// </summary>
        public override string TargetsGadgetPath {
            get { return !EpicBased ? "//Gadgets/Dependencies/AssignDownstream/Items" : "//Gadgets/Dependencies/AssignDownstreamEpic/Items"; }
        }

        public override string DependenciesGadgetPath
        {
            get { return !EpicBased ? "//Gadgets/Dependencies/AssignDownstream/DependencySelector" : "//Gadgets/Dependencies/AssignDownstreamEpic/DependencySelector"; }
        }
    }
}
