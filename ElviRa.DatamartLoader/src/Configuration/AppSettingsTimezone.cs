/*
 * Supplies the time zone offset in hours. A numeric TimezoneOffset app setting wins; otherwise the
 * offset comes from the zone named by TimeZoneSelection in the SystemConfig table, or from the
 * machine's local zone.
 */
using System;
using System.Configuration;
using ElviRa.Morpheus.Specifications;

namespace ElviRa.Morpheus.Configuration
{
	public class AppSettingsTimezone : Timezone
	{
		public float Offset
		{
			get
			{
				var key = "TimezoneOffset";
				string timezoneOffsetValue = ConfigurationManager.AppSettings[key];
				float timezoneOffset;
				if (timezoneOffsetValue != null && float.TryParse(timezoneOffsetValue, out timezoneOffset))
				{
					return timezoneOffset;
				}

				var conn = new EnterpriseConnection();

				var config = conn.Table("SystemConfig").AllRecords.GetDictionary<string, string>("Name", "Value");

				TimeZoneInfo localtimezone;
				if (!config.TryGetValue("TimeZoneSelection", out string tzname))
				{
					localtimezone = TimeZoneInfo.Local;
				}
				else
				{
					localtimezone = TimeZoneInfo.FindSystemTimeZoneById(tzname);
				}
				// Only the whole-hour part of the current UTC offset is returned, so +05:30 gives
				// 5.
				return localtimezone.GetUtcOffset(DateTime.Now).Hours;
			}
		}
	}
}
