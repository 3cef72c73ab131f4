/*
 * TrackingLevel has three states: On, Off and Mix. The manager exposes a global switch, the level
 * names, and per-asset-type lookups by type object or by token.
 */
using System.Collections.Generic;
using ElviRa.EntityStorage;
using Enumerable = System.Linq.Enumerable;

namespace ElviRa.Web.Util
{
	public enum TrackingLevel
	{
		On,
		Off,
		Mix
	}

	public interface IEffortTrackingSettingManager
	{
		bool EffortTrackingSetting { get; set; }

		IEnumerable<string> TrackingLevels { get; }

		TrackingLevel GetTrackingLevel( ElviRa.IAssetType type );
        TrackingLevel GetTrackingLevel(string assetTypeToken);

		void SetTrackingLevel( string token );
	}
}
