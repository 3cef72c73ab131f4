/*
 * Owns a list of planning-room panel configurations and looks them up by panel id. When a lookup
 * finds no match, it adds an empty configuration for that id, so the collection can grow through
 * reads.
 */
using System.Collections.Generic;
using System.Linq;

namespace ElviRa.Web.Models {
    // collection of panel configuration objects
    public class PanelConfigurations {
        private readonly IList<PlanningRoomPanelConfiguration> _configs;

        public PanelConfigurations(IEnumerable<PlanningRoomPanelConfiguration> configs) {
            // Copied into a private list so that the entries GetConfig adds do not affect the
            // caller's sequence.
            _configs = new List<PlanningRoomPanelConfiguration>(configs);
        }

        public IEnumerable<PlanningRoomPanelConfiguration> Configs {
            get { return _configs; }
        }

        // get configuration object for panel
        public PlanningRoomPanelConfiguration GetConfig(string key) {
            // Returns the first config whose PanelId equals key; if none exists, it stores a new
            // empty one, so a second call with the same key returns that same object and Configs
            // includes it from then on.
            var config = _configs.FirstOrDefault(panel => panel.PanelId == key);
            if (config == null) {
                var emptyConfig = new EmptyPlanningRoomPanelConfiguration(key);
                _configs.Add(emptyConfig);
                return emptyConfig;
            }
            return config;
        }

        /// <summary>
        /// Placeholder configuration that sets only PanelId.
        /// </summary>
        public class EmptyPlanningRoomPanelConfiguration : PlanningRoomPanelConfiguration {
            public EmptyPlanningRoomPanelConfiguration(string key) {
                PanelId = key;
            }
        }
    }
}
