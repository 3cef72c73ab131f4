/*
 * Plugin definitions and configured plugin instances for team rooms, held as plain settable
 * objects. Both classes default Type to "WebPanel" when it is unset or empty. A definition also
 * defaults its image URL and creates an empty parameter list on first read. An instance refers to
 * a definition through PluginId and holds configuration as Id and Value pairs.
 */
using System;
using System.Collections.Generic;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Models.TeamRoom {
    public class PluginDefinition {
        private string _imageUrl;
        private string _type;
        private IEnumerable<ConfigurationParameter> _configurationParameters;

        public const string WebPanelPlugin = "WebPanel";
        public const string ProgressionBoardPlugin = "ProgressionBoard";

        public Guid Id { get; set; }

        public string Name { get; set; }

        public string PluginUrl { get; set; }

        public string Description { get; set; }

        public string ImageUrl {
            // When IsBlank reports the stored value as blank, the bundled default image path is
            // returned instead.
            get { return _imageUrl.IsBlank() ? "~/css/images/TeamRoomPlugins.png" : _imageUrl; }
            set { _imageUrl = value; }
        }

        public string Type {
            // Example: null or "" reads back as "WebPanel", while "ProgressionBoard" reads back
            // unchanged.
            get { return string.IsNullOrEmpty(_type) ? WebPanelPlugin : _type; }
            set { _type = value; }
        }

        public IEnumerable<ConfigurationParameter> ConfigurationParameters {
            // Stores the empty list on first read, so later reads return the same instance;
            // assigning null makes the next read create a new empty list.
            get { return _configurationParameters = _configurationParameters ?? new List<ConfigurationParameter>(); }
            set { _configurationParameters = value; }
        }

        public class ConfigurationParameter {
            public string Id { get; set; }

            public string Name { get; set; }

            public string Description { get; set; }

            public string ValidationRegex { get; set; }
        }
    }

    public class PluginInstance {
        private string _type;

        public Guid Id { get; set; }

        public Guid PluginId { get; set; }

        public string Name { get; set; }

        public string Type {
            // Same fallback as PluginDefinition.Type: null or empty reads as WebPanel.
            get { return string.IsNullOrEmpty(_type) ? PluginDefinition.WebPanelPlugin : _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Unlike the definition's parameter list, this has no default and can be null.
        /// </summary>
        public IEnumerable<ConfigurationValue> ConfigurationParameters { get; set; }

        public class ConfigurationValue {
            public string Id { get; set; }

            public string Value { get; set; }
        }
    }
}
