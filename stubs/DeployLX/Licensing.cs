// Stand-in for the DeployLX licensing library, which no registry serves: only the members that
// ElviRa.Licensing.LicensingSettings calls. There is no licence store behind it, so Validate always
// refuses and the product keeps its no-licence defaults.
using System;
using System.Collections.Generic;

namespace DeployLX.Licensing.v5
{
	/// <summary>
	/// Thrown by Validate when no valid licence is found (always, in this stand-in).
	/// </summary>
	public class NoLicenseException : Exception
	{
		public NoLicenseException(string message) : base(message) { }
	}

	public static class SecureLicenseManager
	{
		/// <summary>
		/// Drops cached validation results; this stand-in caches nothing.
		/// </summary>
		public static void ResetCache()
		{
		}

		/// <summary>
		/// Validates the licence of the given type; with no licence store, it always refuses.
		/// </summary>
		public static SecureLicense Validate(object instance, Type type, LicenseValidationRequestInfo info)
		{
			throw new NoLicenseException("No valid license was found for " + (type == null ? "the product" : type.FullName) + ".");
		}
	}

	public class LicenseValidationRequestInfo
	{
		public bool DontShowForms { get; set; }
		public bool ShowFinalErrorReport { get; set; }
	}

	public sealed class SecureLicense : IDisposable
	{
		private SecureLicense()
		{
			Values = new LicenseValuesDictionary();
			Limits = new LimitCollection();
		}

		public bool IsTrial { get; private set; }
		public string Organization { get; private set; }
		public LicenseValuesDictionary Values { get; private set; }
		public LimitCollection Limits { get; private set; }

		public void Dispose()
		{
		}
	}

	/// <summary>
	/// Named licence values; a missing name reads as null.
	/// </summary>
	public class LicenseValuesDictionary
	{
		private readonly Dictionary<string, string> _values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public string this[string name]
		{
			get
			{
				string value;
				return _values.TryGetValue(name, out value) ? value : null;
			}
		}
	}

	public abstract class Limit
	{
	}

	public class LimitCollection : List<Limit>
	{
		/// <summary>
		/// First limit of the type (or a subtype), searching nested limits too when asked.
		/// </summary>
		public Limit FindLimitByType(Type type, bool searchChildren)
		{
			foreach (Limit limit in this)
			{
				if (type.IsInstanceOfType(limit))
					return limit;
				var trial = limit as TrialLimit;
				if (searchChildren && trial != null)
				{
					Limit found = trial.Limits.FindLimitByType(type, true);
					if (found != null)
						return found;
				}
			}
			return null;
		}
	}

	public class TrialLimit : Limit
	{
		private readonly LimitCollection _limits = new LimitCollection();

		public LimitCollection Limits { get { return _limits; } }
	}

	public class TimeLimit : Limit
	{
		private readonly DateTime _expires;

		public TimeLimit(DateTime expires)
		{
			_expires = expires;
		}

		public TimeMonitor GetTimeMonitor()
		{
			return new TimeMonitor(_expires);
		}
	}

	public class TimeMonitor
	{
		private readonly DateTime _expires;

		internal TimeMonitor(DateTime expires)
		{
			_expires = expires;
		}

		public TimeSpan TimeRemaining
		{
			get { return _expires - DateTime.UtcNow; }
		}
	}
}
