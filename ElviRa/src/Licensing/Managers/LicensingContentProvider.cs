/*
 * Provides the deny-list license model. LicenseManagerBase keeps per-dimension lists of denied
 * names and a map of configuration values. EnterpriseLicenseManagerBase seeds the denials and
 * settings shared by Enterprise managers, and LicenseQuery pairs a dimension with a name. Subclass
 * constructors call Deny and fill _licenseConfig, and afterwards only DenyNamedFeature changes
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElviRa.Licensing.Managers
{
	public abstract class EnterpriseLicenseManagerBase : LicenseManagerBase
	{
		protected EnterpriseLicenseManagerBase()
		{
			// The base constructor runs before the derived one, so derived Deny calls append to
			// these lists rather than replace them.
			Deny(LicenseDimension.Rule, "ScopeInheritParentSchedule", "ScopeMustInheritScheduleFromParent", "ScopeParentCannotHaveChildren", "AssignNewMemberToBacklogProject",
				 "MemberSynchronizeScopeAssignment", "ScheduleDisallowCreation", "ScopeScheduleCanBeAssignedOnce", "ScopeCannotDeleteBacklogScope", "ScopeCannotCloseBacklogScope", "CannotAssignToRootScope",
				 "RequiredEmail", "Security'Backstabbing");

			Deny(LicenseDimension.Calculation, "ScopeCanAddChildScope");

			Deny(LicenseDimension.Localization, "Team", "Catalyst");

			Deny(LicenseDimension.MenuItem, "MainMenu.MyHomeTeamEdition", "MainMenu.TeamAdmin", "ActionMenu.Reports.TeamEdition", "CatalystReportOverviewPage", "CatalystScheduleAdminPage");

			// Derived constructors must not Add these keys again, because Dictionary.Add throws on
			// a duplicate key.
			_licenseConfig.Add(ConfigurationKey.DefaultDefaultRole, "Role.Name'Team Lead");
			_licenseConfig.Add(ConfigurationKey.XlsBasicImportTemplateName, "Basic_Backlog_Import_Template.xls");
			_licenseConfig.Add(ConfigurationKey.XlsAdvancedImportTemplateName, "Advanced_Backlog_Import_Template.xls");
			_licenseConfig.Add(ConfigurationKey.ProjectNavigatorView, "navigator");
			_licenseConfig.Add(ConfigurationKey.MemberPreferencesView, "preferences");
			_licenseConfig.Add(ConfigurationKey.CanInviteToProject, "true");
			_licenseConfig.Add(ConfigurationKey.FallbackUsername, "admin");
			_licenseConfig.Add(ConfigurationKey.FallbackPassword, "admin");
		}

		/// <summary>
		/// TeamLicenseManager does not inherit this value, since it derives from LicenseManagerBase
		/// directly and returns 10.
		/// </summary>
		public override int DefaultMaxAllowedActiveUsers { get { return 0; } }
	}

	/// <summary>
	/// The name is not validated here; IsLicensed rejects a null or empty name.
	/// </summary>
	public class LicenseQuery
	{
		public readonly LicenseDimension Dimension;
		public readonly string Name;
		public LicenseQuery(LicenseDimension dimension, string name)
		{
			this.Dimension = dimension;
			this.Name = name;
		}
	}

	public abstract class LicenseManagerBase : ILicenseManager
	{
		/// <summary>
		/// This field is private, so subclasses change it only through Deny.
		/// </summary>
		private readonly IDictionary<LicenseDimension, IList<string>> _deniedLicenses = new Dictionary<LicenseDimension, IList<string>>();
		protected readonly IDictionary<ConfigurationKey, string> _licenseConfig = new Dictionary<ConfigurationKey, string>();

		public abstract int DefaultMaxAllowedActiveUsers { get; }

		public bool IsLicensed(LicenseQuery query)
		{
			if (query == null)
			{
				throw new ArgumentNullException("query", "query must not be null");
			}
			if (string.IsNullOrEmpty(query.Name))
			{
				throw new ArgumentException("query.Name must not be null or empty", "query");
			}

			IList<string> deniedLicenses;
			var resultFoundInTheList = _deniedLicenses.TryGetValue(query.Dimension, out deniedLicenses);
			// A name is allowed unless its dimension has a list containing it. For example, an
			// Enterprise manager gives false for (Calculation, "ScopeCanAddChildScope") and true
			// for (Calculation, "ScopeCanMove").
			return !resultFoundInTheList || !deniedLicenses.Contains(query.Name);
		}

		public string GetConfigurationValue(ConfigurationKey key)
		{
			string value;
			// Null means the key was never set, which differs from Team's empty
			// XlsAdvancedImportTemplateName.
			return _licenseConfig.TryGetValue(key, out value) ? value : null;
		}

		public void DenyNamedFeature(string featureKey)
		{
			Deny(LicenseDimension.Named, featureKey);
		}

		/// <summary>
		/// Deny copies the existing list, or starts empty, and stores a new List, so repeated calls
		/// accumulate. Duplicate names are kept, which does not change IsLicensed.
		/// </summary>
		protected void Deny(LicenseDimension dimension, params string[] values)
		{
			IList<string> deniedLicenses;
			_deniedLicenses.TryGetValue(dimension, out deniedLicenses);
			var list = new List<string>(deniedLicenses ?? Enumerable.Empty<string>());
			list.AddRange(values);
			_deniedLicenses[dimension] = list;
		}
	}
}
