/*
 * JSON error body written by the exception filter: a message plus the exception chain, which stays
 * empty for server errors.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ElviRa.Module.ProjectRoles.Models
{
    public class Error
    {
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "exceptions")]
        public IList<Exception> Exceptions { get; set; }
    }
}
