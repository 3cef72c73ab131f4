namespace ElviRa.Web.Reports {
	/// <summary>
	/// The reverse of CubeQuery.FromDurationUnit: the duration unit one interval step counts in.
	/// </summary>
	public static class TimeIntervalExtensions {
		public static Duration.Unit ToDurationUnit(this CubeQuery.TimeInterval interval) {
			switch (interval) {
				case CubeQuery.TimeInterval.Week: return Duration.Unit.Weeks;
				case CubeQuery.TimeInterval.Month: return Duration.Unit.Months;
				default: return Duration.Unit.Days;
			}
		}
	}
}
