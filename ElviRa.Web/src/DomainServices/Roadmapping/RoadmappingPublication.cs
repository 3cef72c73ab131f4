/*
 * Immutable value pairing a publication id with its published item; both are set only by the
 * constructor.
 */
using ElviRa.ServiceLocator;
using ElviRa.Web.DomainServices.Timeline;
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices.Roadmapping {
    public struct RoadmappingPublication : IRoadmappingPublication {
        public RoadmappingPublication(PublicationId id, PublishedItem item) {
            Id = id;
            Item = item;
        }

        public PublicationId Id { get; }

        public PublishedItem Item { get; }
    }
}
