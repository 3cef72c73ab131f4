using System;

namespace ElviRa {
    /// <summary>
    /// IDateTimeProvider
    /// </summary>
    public interface IDateTimeProvider {
		/// <summary>
		/// UtcNow
		/// </summary>
		DateTime UtcNow { get; }
    }
}
