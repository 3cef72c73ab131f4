/*
 * Describes a stored file as JSON: its name, MIME content type, path and hash, plus two read-only
 * parts of ContentType that are recomputed on every read.
 */
using Newtonsoft.Json;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.CommunityOfPractice {
    [AssetType("Attachment")]
    public class Attachment : DTO {
        [AttributeDefinition("Name")]
        [JsonProperty("filename")]
        public string Filename { get; set; }

        [AttributeDefinition("ContentType")]
        [JsonProperty("contentType")]
        public string ContentType { get; set; }

        /// <summary>
        /// Takes the text before the first slash, so "image/png" gives "image", and
        /// ContentSubTypeName gives "png"; both are null when ContentType is null or empty.
        /// </summary>
        [JsonProperty("contentTypeName")]
        public string ContentTypeName { get { return string.IsNullOrEmpty(ContentType) ? null : ContentType.Split('/')[0]; } }

        [JsonProperty("contentSubTypeName")]
        public string ContentSubTypeName { get { return string.IsNullOrEmpty(ContentType) ? null : ContentType.Split('/')[1]; } }

        [JsonProperty("path")]
        public string Path { get; set; }

        [JsonProperty("hash")]
        public string Hash { get; set; }
    }
}
