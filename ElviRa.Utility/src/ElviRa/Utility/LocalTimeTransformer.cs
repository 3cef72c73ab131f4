/*
 * Three ITransformer implementations for DateTime values. Each passes DBNull.Value through
 * unchanged and casts any other input to DateTime, so a value of another type throws
 * InvalidCastException. MarkAsUTC relabels a value as UTC through AsUtc. UTCToLocal converts from
 * UTC into a given time zone, and LocalToUTC converts back; UTCToLocal.ToUtc builds that reverse
 * transformer for the same zone.
 */
using System;
using ElviRa.Utility.Extensions;
namespace ElviRa.Utility {
	public class MarkAsUTC : ITransformer {
		public static readonly ITransformer Instance = new MarkAsUTC();

		#region Transformer Members

		public object Transform(object input) {
			return input == System.DBNull.Value ? input : ((DateTime) input).AsUtc();
		}

		#endregion
	}

	public class UTCToLocal : ITransformer {
		#region Transformer Members

		public object Transform(object input) {
			return input == System.DBNull.Value ? input : Transform((DateTime)input);
		}

		#endregion

		private System.TimeZoneInfo TimeZone { get; set; }

		public UTCToLocal(System.TimeZoneInfo timeZone) {
			TimeZone = timeZone;
		}

		public DateTime Transform(DateTime input) {
			return TimeZoneInfo.ConvertTimeFromUtc(input, TimeZone);
		}

		public ITransformer ToUtc {
			get {
				return new LocalToUTC(TimeZone);
			}
		}
	}

	public class LocalToUTC : ITransformer {
		#region Transformer Members

		public object Transform(object input) {
			return input == System.DBNull.Value ? input : Transform((DateTime)input);
		}

		#endregion
		private TimeZoneInfo TimeZone { get; set; }

		public LocalToUTC(TimeZoneInfo timeZone) {
			TimeZone = timeZone;
		}

		public DateTime Transform(DateTime inputDate) {
			switch (inputDate.Kind) {
				case DateTimeKind.Local:
					throw new ArgumentOutOfRangeException("inputDate", "cannot be Local");
				case DateTimeKind.Utc:
					return inputDate;
				case DateTimeKind.Unspecified:
					// The value is read as wall-clock time in TimeZone; a time skipped by a
					// daylight-saving jump throws ArgumentException.
					return TimeZoneInfo.ConvertTimeToUtc(inputDate, TimeZone);
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
	}
}
