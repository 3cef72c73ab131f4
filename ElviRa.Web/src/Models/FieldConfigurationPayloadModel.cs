/*
 * Payload for one scope's field configuration: per-field visibility, importance and list
 * visibility maps, plus an optional required-at-close flag.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Models
{
    public class FieldConfigurationPayloadModel
    {
        public string Scope { get; set; }
        /// <summary>
        /// The maps start empty rather than null. A null IsRequiredAtClose keeps "not given" apart
        /// from false.
        /// </summary>
        public Dictionary<string, bool> Visibility { get; set; } = new Dictionary<string, bool>();
        public Dictionary<string, bool> Importantness { get; set; } = new Dictionary<string, bool>();
        public bool? IsRequiredAtClose { get; set; }
        public Dictionary<string, bool> ListVisibility { get; set; } = new Dictionary<string, bool>();
    }
}
