using Newtonsoft.Json;
using ElviRa.Meta;
using ElviRa.Retrieval;
using ElviRa.Web.Util;

namespace ElviRa.Web.DomainServices {
    /// <summary>
    /// Name and Oid token pair, serialized to JSON under the lower-case keys "name" and "oidToken".
    /// </summary>
    public class PickerChoice {
        [JsonProperty("name")]
        public string Name {
            get;
            set;
        }

        [JsonProperty("oidToken")]
        public string OidToken {
            get;
            set;
        }
    }
}
