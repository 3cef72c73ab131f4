/*
 * One link of an exception chain in an error body: the runtime type name and the message.
 */
using Newtonsoft.Json;

namespace ElviRa.Module.ProjectRoles.Models
{
    public class Exception
    {
        [JsonProperty(PropertyName = "class")]
        public string Class { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }
}
