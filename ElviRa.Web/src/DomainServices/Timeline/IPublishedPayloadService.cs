/*
 * Reads published payloads by Guid with an optional revision, and saves or updates them through a
 * callback that yields the associated asset's Oid.
 */
namespace ElviRa.Web.DomainServices.Timeline {
    using System;
    using ElviRa.Web.Models;
    using ElviRa.Web.Models.Timeline;

    public interface IPublishedPayloadService {

        Payload Get(System.Guid id, string revision = null);

        PublishedDetailModel GetDetails(Guid id, string revision = null);

        /// <summary>
        /// Save's callback receives a Guid; Update's callback takes nothing, and the Guid is passed
        /// directly.
        /// </summary>
        PublicationId Save<TPayload>(TPayload payload, Func<Guid, Oid> saveAssociatedAsset, string payloadTypeName, string description);
        PublicationId Update<TPayload>(TPayload payload, Func<Oid> updateAssociatedAsset, string payloadTypeName, string description, Guid payloadId);
    }
}
