/*
 * Holds project filter settings: open-only and child-project modes, single-level mode, and
 * program, schedule and strategic theme filters with their Oids and applied flags.
 */
using ElviRa.Domain;

namespace ElviRa.Web.DomainServices {
	public interface IProjectFilterService {
		void OnlyShowOpenProjects();

		void ShowItemsFromChildProjects();

		string ProgramFilter { get; set; }

		void DoNotFilterItemsOnProgram();

		string ScheduleFilter { get; set; }

		void DoNotFilterItemsOnSchedule();

		bool ShowClosedProjects { get; set; }

		bool SingleLevelProjectMode { get; set; }

		Oid ProgramFilterOid { get; }

		bool ProgramFilterApplied { get; }

		Oid ScheduleFilterOid { get; }

		bool ScheduleFilterApplied { get; }

        /// <summary>
        /// Unlike the program and schedule filters, this one has only a getter and no clearing
        /// method.
        /// </summary>
        string StrategicThemeFilter { get; }
	}
}
