/*
 * Describes experimental features for JSON output. Each Feature decides at construction whether it
 * is forced off, either by the argument or because its name is listed in the app settings. The
 * model's getter then fills in display keys and clears enabled for a forced-off feature.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using ElviRa.Web.Config;

namespace ElviRa.Web.Models {

    public class ExperimentalFeaturesModel {
        private Feature _portfolioRooms2 = new Feature("EXPFEAT_PORTFOLIO_ROOMS_2");

        [JsonProperty("portfolioRooms2Enabled")]
        public Feature PortfolioRooms2 {
            get {
                _portfolioRooms2.nameLocKey = "ExperimentalFeats'Name'PortfolioRooms2Enabled";
                _portfolioRooms2.descriptionLocKey = "ExperimentalFeats'Description'PortfolioRooms2Enabled";
                _portfolioRooms2.isAvailable = true;
                // This runs on every read, so enabled comes back false whenever the Feature held
                // has forceDisable set, whatever value was assigned before.
                if (_portfolioRooms2.forceDisable) _portfolioRooms2.enabled = false;
                return _portfolioRooms2;
            }
            set {
                _portfolioRooms2 = value;
            }
        }
    }

    public class Feature {
        public Feature(string name, bool disable = false) {
            var isDisabled = disable || AppSettings.DisabledExperimentalFeatures.Contains(name);
            this.forceDisable = isDisabled;
        }

        public bool enabled { get; set; }

        public string descriptionLocKey { get; set; }

        public string nameLocKey { get; set; }

        public bool forceDisable { get; set; }

        public bool isAvailable { get; set; }
    }
}
