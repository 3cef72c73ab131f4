using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DeployLX.Licensing.v5;
using ElviRa.Licensing.Features;
using ElviRa.Licensing.Managers;
using ElviRa.Utility;
using static ElviRa.Licensing.LicensingSettings;

namespace ElviRa.Licensing
{
	/// <summary>
	/// Represents a license, it returns defaults unless informed by a license
	/// </summary>
	public sealed class LicensingSettings
	{
		/// <summary>
		/// Editions permitted by the license.
		/// </summary>
		public enum EditionList
		{
			/// <summary>
			/// The default mode of operation.
			/// </summary>
			Team,

			/// <summary>
			/// Catalyst edition.
			/// </summary>
			Catalyst,

			/// <summary>
			/// Configuration for an organization that consumes multiple seats.
			/// </summary>
			Enterprise,

			/// <summary>
			/// Ultimate edition.
			/// </summary>
			Ultimate
		}

		/// <summary>
		/// Specifies the default configuration of the system.
		/// </summary>
		private const EditionList DefaultEdition = EditionList.Team;

		#region instance properties

		/// <summary>
		/// Returns the configured edition from configuration settings.
		/// </summary>
		public static EditionList Edition { get { return Configuration.GetEnum("Product", DefaultEdition); } }

		private static ILicenseManager _manager;

		/// <summary>
		/// Returns a manager configured to process licensing checks.
		/// </summary>
		/// <remarks>
		/// This is a user-replaceable singleton.
		/// </remarks>
		public static ILicenseManager LicenseManager
		{
			// Lazy and unlocked: the first reader fixes the manager from the Product setting, so a
			// later change to that setting does not take effect until the manager is replaced.
			get { return _manager ?? (_manager = ConfiguredLicenseManager); }
			set
			{
				if (_manager == value) return;
				// The cached license is dropped before the swap, so the next Current validates
				// against the new manager.
				Reload();
				_manager = value;
			}
		}

		private static ILicenseManager ConfiguredLicenseManager
		{
			get
			{
				switch (Edition)
				{
					case EditionList.Ultimate:
						return UltimateLicenseManager.Instance;
					case EditionList.Enterprise:
						return EnterpriseLicenseManager.Instance;
					case EditionList.Catalyst:
						return CatalystLicenseManager.Instance;
					default:
						return TeamLicenseManager.Instance;
				}
			}
		}

		private static readonly object _lock = new object();
		private static LicensingSettings _instance;

		/// <summary>
		/// Represents the current license singleton instance.
		/// </summary>
		public static LicensingSettings Current
		{
			get
			{
				// thread-safe singleton cache access
				if (_instance == null)
				{
					lock (_lock)
					{
						if (_instance == null)
							_instance = new LicensingSettings();
					}
				}

				return _instance;
			}
		}

		/// <summary>
		/// Reloads the current license cache.
		/// </summary>
		public static void Reload()
		{
			lock (_lock)
			{
				if (_instance != null)
				{
					// Disposes the license under the same lock that creation uses, so Current
					// never returns a half-disposed instance after Reload finishes.
					_instance.Dispose();
					_instance = null;
				}
			}
		}

		#endregion

		/// <summary>
		/// An arbitrarily high threshold to assume when unlimited users is licensed.
		/// </summary>
		public static readonly int UnlimitedActiveUsers = Int32.MaxValue;

		/// <summary>
		/// Represents a arbitrarily distant expiration date.
		/// </summary>
		public static readonly DateTime NoExpiration = DateTime.MaxValue.Date;

		/// <summary>
		/// Maximum number of seats assumed by default.
		/// </summary>
		public static int DefaultMaxAllowedActiveUsers { get { return LicenseManager.DefaultMaxAllowedActiveUsers; } }

		/// <summary>
		/// Identifies the default licensee.
		/// </summary>
		public static readonly string DefaultLicenseeName = "Agile Community";

		private readonly SecureLicense _lic;
		private readonly Exception _ex;
		private readonly List<IFeature> _features = new List<IFeature>();
		public readonly string CustomerId;
		public readonly string RegistrationKey;
		public readonly string Purpose;
		/// <summary>
		/// These defaults stay in place when no license validates; in that case
		/// MaxAllowedActiveUsers comes from the manager.
		/// </summary>
		public readonly int MaxAllowedActiveUsers = DefaultMaxAllowedActiveUsers;
		public readonly string LicensedTo = DefaultLicenseeName;
		public readonly DateTime LicenseExpirationDate = NoExpiration;
		public readonly bool IsTrial;
		public readonly string EditionId;

		private LicensingSettings()
		{
			var managerType = LicenseManager.GetType();

			// resets the cache so the license is re-validated
			SecureLicenseManager.ResetCache();

			try
			{
				var info = new LicenseValidationRequestInfo
				{
					DontShowForms = true,
					ShowFinalErrorReport = false
				};
				//Exception will be thrown while License doesn't exist
				_lic = SecureLicenseManager.Validate(LicenseManager, managerType, info);
			}
			catch (Exception ex)
			{
				_ex = ex;
			}

			if (_lic != null)
			{
				IsTrial = _lic.IsTrial;
				var tl = _lic.Limits.FindLimitByType(typeof(TrialLimit), true) as TrialLimit;

				CustomerId = _lic.Values["CustomerId"];
				RegistrationKey = _lic.Values["RegistrationKey"];
				Purpose = _lic.Values["Purpose"];
				EditionId = _lic.Values["editionid"] ?? Edition.ToString();

				// A time limit inside the trial limit takes priority over a top-level one; with
				// neither, the license never expires.
				LicenseExpirationDate = GetExpirationDate(tl == null ? new LimitCollection() : tl.Limits) ?? GetExpirationDate(_lic.Limits) ?? NoExpiration;

				try
				{
					var users = new DB.Int(_lic.Values["MaxAllowedActiveUsers"]);
					// A missing or null value means unlimited users; a value that cannot be parsed
					// is ignored, and the manager default stays.
					MaxAllowedActiveUsers = users.IsNull ? UnlimitedActiveUsers : users.ToInt32();
				}
				catch { }

				LicensedTo = _lic.Organization;

				// Features is a pipe-separated list of type names, for example "A | B"; blanks and
				// names that do not resolve to an IFeature are skipped.
				_features.AddRange(
					(_lic.Values["Features"] ?? string.Empty)
					.Split('|')
					.Select(feature => feature.Trim())
					.Where(feature => !string.IsNullOrEmpty(feature))
					.Select(feature => GetFeatureType(feature))
					.Where(type => type != null && typeof(IFeature).IsAssignableFrom(type))
					.Select(type => (IFeature)Activator.CreateInstance(type, true))
					);
			}
		}

		private static DateTime? GetExpirationDate(LimitCollection limits)
		{
			var tml = limits.FindLimitByType(typeof(TimeLimit), true) as TimeLimit;
			if (tml != null)
			{
				var tm = tml.GetTimeMonitor();
				// The expiry is taken as now plus the time remaining, so it can shift slightly
				// from one reload to the next.
				return DateTime.UtcNow + tm.TimeRemaining;
			}
			return null;
		}

		private static Type GetFeatureType(string feature)
		{
			return
				Type.GetType(feature, false)
				?? Type.GetType(typeof(FeatureBase).Namespace + "." + feature, false);
		}

		private void Dispose()
		{
			if (_lic != null) _lic.Dispose();
		}

		/// <summary>
		/// Returns null unless there is a licensing exception.
		/// </summary>
		public Exception LicenseException { get { return _ex; } }

		///<summary>
		/// Returns true if the license has an expiration date.
		///</summary>
		public bool IsExpiringLicense { get { return LicenseExpirationDate != NoExpiration; } }

		///<summary>
		/// Returns true if the license has unlimited users.
		///</summary>
		public bool IsUnlimitedActiveUsers { get { return MaxAllowedActiveUsers == UnlimitedActiveUsers; } }

		///<summary>
		/// Returns false unless a license has been found for the system.
		///</summary>
		public bool HasLicense { get { return _lic != null; } }

		private bool Grants(LicenseQuery query)
		{
			return _features.Any(feature => feature.IsLicensed(query));
		}

		/// <summary>
		/// Returns true if named feature is enabled by the license manager rules.
		/// </summary>
		/// <param name="query">Question whose name will be interpreted based upon the dimension property value.</param>
		public static bool IsLicensed(LicenseQuery query)
		{
			// The manager's rules are checked first; only if they deny does the current license
			// get loaded and consulted.
			return LicenseManager.IsLicensed(query) || IsGrantedByLicense(query);
		}

		private static bool IsGrantedByLicense(LicenseQuery query)
		{
			return Current.HasLicense && Current.Grants(query);
		}

		public static string GetConfigurationValue(ConfigurationKey key)
		{
			return LicenseManager.GetConfigurationValue(key);
		}
	}
}
