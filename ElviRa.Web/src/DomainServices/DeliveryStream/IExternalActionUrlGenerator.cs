namespace ElviRa.Web.DomainServices.DeliveryStream {
    using ElviRa.Utility;

    /// <summary>
    /// Represents an object that can generate a request to the endpoint associated with a given external action.
    /// </summary>
    public interface IExternalActionUrlGenerator {
            /// <summary>
            /// Builds the endpoint Url from a base Url, a trigger type id and a payload string.
            /// </summary>
            Url GenerateUrl(Url baseUrl, int triggerTypeId, string payload);


            Url GenerateCanvasUrl(Url baseUrl, string canvasUrl);

            /// <summary>
            /// Appends query parameters to a Url, with the trigger type id passed alongside the
            /// values.
            /// </summary>
            Url AddQueryParams(Url url, int triggerTypeId, string[] queryParams);

            Url GeneratePipelineURL(Url baseUrl);

            Url GenerateWebhookURL(Url baseUrl, string payload);

            Url GenerateTaskURL(Url baseUrl);
        }
}
