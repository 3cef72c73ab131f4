/*
 * Load reporter for analytics-enabled setups. On top of the base reporting, it writes the run's
 * outcome to the ResetCache preference in the ad hoc metadata database. Complete stores "True" and
 * Failed stores "False", while ShouldResetCache reads the value back as a boolean.
 */
using System;
using log4net;
using ElviRa.Morpheus.Analytics;

namespace ElviRa.Morpheus {
	public class UltimateLoadReporter : LoadReporter {
		public UltimateLoadReporter(DatamartConnection loadToConnection,AdHocMetaConnection adHocMetaConnection, ILog log) : base(loadToConnection, log) {
			AdHocConnection = adHocMetaConnection;
		}

		public AdHocMetaConnection AdHocConnection { get; set; }

		public override void Complete() {
			LoadToComplete();
			AdHocComplete("True" );
		}

		public override void Failed(Exception exception) {
			LoadToFailed(exception);
			AdHocComplete("False" );
		}

		private void AdHocComplete(string result ) {
			var sql = string.Format("update V1Prefs set Value='{0}' where Name='ResetCache'and ContextKey=''", result);
			Log.Debug(sql);
			AdHocConnection.Execute(sql);
		}

		public bool ShouldResetCache() {
			// bool.Parse accepts "True" or "False" in any case and throws on any other text.
			return bool.Parse(AdHocConnection.GetValue<string>("select Value from V1Prefs where Name='ResetCache'and ContextKey=''"));
		}
	}
}
