/*
 * Manages published items. It saves or updates a payload of any reference type under a publication
 * type, reads items by oid, member or roadmap, and deletes them.
 */
namespace ElviRa.Web.DomainServices.Timeline {
    using System.Collections.Generic;
    using ElviRa.Web.Models;

    public interface IPublicationService {
        void DeletePublishedItems(List<string> Oids);
        /// <summary>
        /// typeFilters is a params array, so callers may pass any number of publication types, or
        /// none.
        /// </summary>
        List<PublishedItem> GetMemberPublishings(string memberOid, params PublicationType[] typeFilters);
        PublishedItem GetPublishedItem(Oid oid);
        IDictionary<string, PublishedItem> GetRoadmapPublishings(string roadmapOid);

        PublicationId Save<TPayload>(TPayload payload, string name, PublicationType type, string description, string associatedAssetToken) where TPayload : class;
        PublicationId Update<TPayload>(TPayload payload, System.Guid publicationGuid, PublicationType type, string description, string associatedAssetToken) where TPayload : class;
        
    }

    public enum PublicationType {
        EpicTimeline,
        ProjectTimeline,
        PublishedRoadmap
    }
}
