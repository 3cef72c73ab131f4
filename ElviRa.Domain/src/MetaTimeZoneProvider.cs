/*
 * Supplies the current time zone by reading it from the meta model on every access.
 */
using System;
using ElviRa.Meta;

namespace ElviRa.Domain {
	public class MetaTimeZoneProvider : ITimeZoneProvider {

		private readonly IMetaModel _meta;

		public MetaTimeZoneProvider(IMetaModel meta) {
			_meta = meta;
		}

		public TimeZoneInfo CurrentTimeZone {
			get { return _meta.CurrentTimeZone; }
		}
	}
}
