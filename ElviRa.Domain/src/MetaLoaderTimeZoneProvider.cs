/*
 * Supplies the current time zone from the TimeZoneSelection setting in system configuration,
 * loading it once on first read and caching it for every later read.
 */
using System;
using ElviRa.Data;
using ElviRa.SystemConfig;

namespace ElviRa.Domain {
	public class MetaLoaderTimeZoneProvider : ITimeZoneProvider {

		private readonly IDataStore _dataStore;

		private TimeZoneInfo _timeZone;

		public MetaLoaderTimeZoneProvider(IDataStore dataStore) {
			_dataStore = dataStore;
		}

		public TimeZoneInfo CurrentTimeZone {
			get { return _timeZone ?? (_timeZone = LoadTimeZone()); }
		}
		private TimeZoneInfo LoadTimeZone() {
			ISystemConfigData config = SystemConfigLoader.LoadData(_dataStore);
			// A missing setting falls back to the local machine's time zone id.
			string timeZoneId = config["TimeZoneSelection"] ?? TimeZoneInfo.Local.Id;
			return TimeZoneInfo.FindSystemTimeZoneById(timeZoneId);
		}
	}
}
