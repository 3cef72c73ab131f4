/*
 * Declares how external action invocations raised by a triggering asset are tracked. Callers can
 * build the triggered model, save a new invocation and get a string back, and list invocations one
 * page at a time. They can later update an invocation with its response, or with a revised
 * endpoint URL and payload.
 */
namespace ElviRa.Web.DomainServices.DeliveryStream {
    using System.Collections.Generic;
    using ElviRa.Utility;
    using ElviRa.Web.Models.DeliveryStream;

    public interface IDeliveryStreamService {
        ExternalActionInvocationModel GetTriggeredModel(string externalActionOidToken, string triggeringAssetOidToken);
        string SaveNewExternalActionInvocation(string externalActionOidToken, string triggeringAssetOidToken, Url endpointUrl, string externalActionInvocationPayload);
        /// <summary>
        /// The page argument is an int that selects which slice of invocations comes back.
        /// </summary>
        IList<ExternalActionInvocation> GetExternalInvocationsForAsset(string externalActionOidToken, string triggeringAssetOidToken, int page);
        void UpdateExternalActionInvocationWithResponse(string oidToken, IExternalActionInvocationResult result);
        void UpdateExternalActionInvocationWithLinksUpdated(string externalActionInvocationToken, Url endpointUrl, string externalActionInvocationPayload);
    }
}
