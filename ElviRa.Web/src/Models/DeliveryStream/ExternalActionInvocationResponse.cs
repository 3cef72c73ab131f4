/*
 * Shape of the action summary placed under CustomPayload. _links starts as an empty object so that
 * it serializes as {} until replaced.
 */
namespace ElviRa.Web.Models.DeliveryStream
{
    public class ExternalActionInvocationResponse
    {
        public ExternalActionInvocationResponse()
        {
            _links = new object();
        }

        public object _links { get; set; }

        public string ID { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }
}
