/*
 * Defines the fixed set of moves between three timesheet states, each with an action tag and a
 * flag for whether it is supported. Callers look a move up by its two states or by its tag, or
 * list the tags.
 */
using System.Linq;
using System.Collections.Generic;
using ElviRa.Data;

namespace ElviRa.Domain.Transitions {
	public class TimesheetTransitions {

		private static readonly IEnumerable<TimesheetTransition> Transitions;

		public const string ActionSubmit = "TimeSheet'Action'Submit";
		public const string ActionUnsupportedApprove = "TimeSheet'Action'Bypass Approve";
		public const string ActionUnsubmit = "TimeSheet'Action'Unsubmit";
		public const string ActionApprove = "TimeSheet'Action'Approve";
		public const string ActionUnsupportedUnsubmit = "TimeSheet'Action'Bypass Unsubmit";
		public const string ActionReject = "TimeSheet'Action'Reject";

		static TimesheetTransitions() {
			// Each ordered pair of distinct states appears once, so For finds at most one match;
			// direct approval and unsubmitting an approved sheet are marked unsupported.
			Transitions = new[] {
				new TimesheetTransition(TimesheetState.Unsubmitted, TimesheetState.Submitted, ActionSubmit),
				new TimesheetTransition(TimesheetState.Unsubmitted, TimesheetState.Approved, ActionUnsupportedApprove, isSupported: false),
				new TimesheetTransition(TimesheetState.Submitted, TimesheetState.Unsubmitted, ActionUnsubmit),
				new TimesheetTransition(TimesheetState.Submitted, TimesheetState.Approved, ActionApprove),
				new TimesheetTransition(TimesheetState.Approved, TimesheetState.Unsubmitted, ActionUnsupportedUnsubmit, isSupported: false),
				new TimesheetTransition(TimesheetState.Approved, TimesheetState.Submitted, ActionReject)
			};
		}

		/// <summary>
		/// First throws InvalidOperationException when nothing matches, for example Submitted to
		/// Submitted, so callers must not ask for a move between equal states.
		/// </summary>
		public static ITimesheetTransition For(TimesheetState from, TimesheetState to) {
			return Transitions.First(t => t.From == from && t.To == to);
		}

		public static IEnumerable<string> AllActions() {
			return Transitions.Select(t => t.Tag).Distinct();
		}

		/// <summary>
		/// Leaves out the two unsupported tags, returning four of the six.
		/// </summary>
		public static IEnumerable<string> SupportedActions() {
			return Transitions.Where(t => t.IsSupported).Select(t => t.Tag).Distinct();
		}

		/// <summary>
		/// An unknown tag makes First throw InvalidOperationException.
		/// </summary>
		public static ITimesheetTransition FromTag(string tag) {
			return Transitions.First(t => t.Tag == tag);
		}

		private class TimesheetTransition : ITimesheetTransition {
			public TimesheetState From { get; }
			public TimesheetState To { get; }
			public string Tag { get; }
			public bool IsSupported { get; }

			public TimesheetTransition(TimesheetState from, TimesheetState to, string tag, bool isSupported = true) {
				From = from;
				To = to;
				Tag = tag;
				IsSupported = isSupported;
			}

			/// <summary>
			/// The cast keeps the numeric value, so this yields the AssetState member with the same
			/// number as the TimesheetState.
			/// </summary>
			public AssetState ToAssetState {
				get { return (AssetState)To; }
			}

			public AssetState FromAssetState {
				get { return (AssetState)From; }
			}
		}

	}
}
