using ElviRa.Licensing.Managers;
namespace ElviRa.Licensing
{
	/// <summary>
	/// This class provides a shim to the <see cref="LicensingSettings"/>
	/// for a legacey license manager interface implementation.
	/// </summary>
	public class CurrentLicense : ICurrentLicense
	{
		/// <summary>
		/// Returns true if the user is licensed for unlimited users.
		/// </summary>
		public bool IsUnlimitedActiveUsers { get { return LicensingSettings.Current.IsUnlimitedActiveUsers; } }

		/// <summary>
		/// Returns the registration key from the license.
		/// </summary>
		public string RegistrationKey { get { return LicensingSettings.Current.RegistrationKey; } }

		/// <summary>
		/// Returns the customer id from the license.
		/// </summary>
		public string CustomerId { get { return LicensingSettings.Current.CustomerId; } }

		/// <summary>
		/// Returns the seat license count from license.
		/// </summary>
		public int MaxAllowedActiveUsers { get { return LicensingSettings.Current.MaxAllowedActiveUsers; } }
	}
}
