/*
 * Holds the effort tracking switch and per-asset-type tracking levels, loaded from configuration
 * at construction and written back through an IConfigWriter on each change. Levels are kept as
 * text such as "Story:Off,Defect:On" and parsed into a dictionary by asset type token. Updates
 * swap in a modified copy of that dictionary and then persist the whole list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using System.Threading;
using ElviRa.Profile;
using ElviRa.SystemConfig;
using static ElviRa.Web.Global;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Util {
	public enum TrackingLevel { Off, On, Mix }
	
    public interface IEffortTrackingSettingManager {
        bool EffortTrackingSetting { get; set; }
        TrackingLevel GetTrackingLevel(IAssetType type);
        TrackingLevel GetTrackingLevel(string assetTypeToken);
        IEnumerable<string> TrackingLevels { get; }
        void SetTrackingLevel(string token);
    }

    internal class EffortTrackingSettingManager : IEffortTrackingSettingManager {
        private bool _effortTrackingSetting;
        private IDictionary<string, TrackingLevel> _trackingLevels;

        public EffortTrackingSettingManager(IConfigReader config) {
            _effortTrackingSetting = InitializeEffortTrackingSetting(config);
            _trackingLevels = InitializeTrackingLevels(config);
        }

        private bool InitializeEffortTrackingSetting(IConfigReader config) {
            return config.GetBool("EffortTracking", DefaultEffortTrackingSetting);
        }

        private static bool DefaultEffortTrackingSetting {
            // Falls back to the efforttracking app setting, or true when that is absent; a value
            // that is not a boolean makes bool.Parse throw.
            get { return bool.Parse(ConfigurationManager.AppSettings["efforttracking"] ?? bool.TrueString); }
        }

        private IDictionary<string, TrackingLevel> InitializeTrackingLevels(IConfigReader config) {
            return ParseTrackingLevels(config.GetString("Tracking", DefaultTrackingLevels));
        }

        private static string DefaultTrackingLevels {
            get { return "Story:Off,Defect:On"; }
        }

        private IDictionary<string, TrackingLevel> ParseTrackingLevels(string trackingLevelsValue) {
            var levels = new Dictionary<string, TrackingLevel>(3);
            var tokens = trackingLevelsValue.Split(',');
          
            foreach (var token in tokens)
                SetTrackingLevel(token, levels);
            
            return levels;
        }

        private static void SetTrackingLevel(string token, IDictionary<string, TrackingLevel> levels) {      
            string assetType;
            TrackingLevel level;
            
            ParseTrackingLevel(token, out assetType, out level);
            levels[assetType] = level;
        }

        private static void ParseTrackingLevel(string token, out string assetTypeToken, out TrackingLevel level) {
            // Each comma-separated entry splits on ':' into a token and a level. The level parses
            // case-insensitively, so "Defect: on" gives key Defect with level On. A later entry
            // for the same token overwrites an earlier one, and an entry without ':' throws
            // IndexOutOfRangeException.
            var tokens = token.Split(':');
            assetTypeToken = tokens[0].Trim();
            level = (TrackingLevel)Enum.Parse(typeof(TrackingLevel), tokens[1].Trim(), true);
        }

        private IConfigWriter ConfigWriter {
            get { return ServiceLocator.Locator.Resolve<IConfigWriter>(); }
        }
        
        #region IEffortTrackingSettingManager Members

        public bool EffortTrackingSetting {
            get { return _effortTrackingSetting; }
            
            set { 
                // The field is assigned while the argument is evaluated, before SetBool runs, so a
                // failing write still leaves the new value in memory.
                ConfigWriter.SetBool("EffortTracking", _effortTrackingSetting = value);
            }
        }

        public TrackingLevel GetTrackingLevel(IAssetType type) {
            return GetTrackingLevel(type.Token);
        }

        public TrackingLevel GetTrackingLevel(string assetTypeToken)
        {
            TrackingLevel level;
            // Asset types not in the list are tracked (On); keys compare case-sensitively, so
            // "story" does not match an entry for "Story".
            if (_trackingLevels.TryGetValue(assetTypeToken, out level) == false)
                level = TrackingLevel.On;
            return level;
        }

        public IEnumerable<string> TrackingLevels
        {
            // Yields entries in the same Token:Level form the parser accepts, so the joined list
            // can be read back at startup.
            get { return _trackingLevels.Select(kv => kv.Key + ":" + kv.Value); }
        }

        public void SetTrackingLevel(string token) {
            SafelySetTrackingLevel(token);
            ConfigWriter.SetString("Tracking", TrackingLevels.Join(","));
        }

        private void SafelySetTrackingLevel(string token) {
            IDictionary<string, TrackingLevel> oldLevels, newLevels;

            // Copy-on-write loop: the copy is swapped in only if no other writer replaced the
            // dictionary meanwhile; otherwise it retries from the newer one, so concurrent updates
            // are not lost and readers never see a dictionary mid-change.
            do {
                oldLevels = _trackingLevels;
                newLevels = new Dictionary<string, TrackingLevel>(oldLevels);
                SetTrackingLevel(token, newLevels);
            }
            while (Interlocked.CompareExchange(ref _trackingLevels, newLevels, oldLevels) != oldLevels);
        }

        #endregion
    }
}
