/*
 * Per-user settings: recent navigation filters, theme and font choices, UI flags, notification and
 * email options, page click counts, recent stream and experimental features.
 */
using System.Collections.Generic;
using ElviRa.Domain;
using ElviRa.EntityStorage;
using ElviRa.Web.Models;
using ElviRa.Web.UIMeta;

namespace ElviRa.Web.DomainServices {
	public interface IUserSettingsService {
		/// <summary>
		/// Recent filters are created, saved and removed here, and read through RecentFilters.
		/// </summary>
		NavigationFilter CreateRecentFilter();
		void SaveRecentFilter(NavigationFilter recentFilter);
		void RemoveExistingFilter(NavigationFilter filter);
		/// <summary>
		/// Theme and IsSidebarCollapsed are read-only here, and Themes lists the choices as string
		/// pairs.
		/// </summary>
		string Theme { get; }
		string FontFamily { get; set; }
		string FontSize { get; set; }
		bool IsSidebarCollapsed { get; }
		bool IsProjectPathShown { get; set; }
		bool NotificationIconEnabled { get; set; }
		bool ToasterEnabled { get; set; }
		bool HasVisitedTeamRoom { get; set; }
		bool HasVisitedPlanningRoom { get; set; }
		bool ShowWeekends { get; set; }
		bool ByCount { get; set; }
		bool NotifyViaEmail { get; set; }
		bool SendConversationEmails { get; set; }
        bool UseDarkTheme { get; set; }
		bool SuperSearchEnabled { get; set; }
		bool AIMEnabled { get; set; }
        IDictionary<string, string> Themes { get; }

        bool ShowSubmenu { get; set; }
		Vector<NavigationFilter> RecentFilters { get; }
		/// <summary>
		/// Counts are looked up by page id string.
		/// </summary>
		int PageClicksCount(string pageID);
		string RecentStream { get; set; }
		bool UseClassicEpicTree { get; set; }
        ExperimentalFeaturesModel ExperimentalFeatures { get; set; }
	}
}
