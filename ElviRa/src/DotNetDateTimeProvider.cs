/*
 * Supplies the current UTC time straight from DateTime.UtcNow.
 */
using System;

namespace ElviRa {
    public class DotNetDateTimeProvider : IDateTimeProvider {
        public DateTime UtcNow {
            get { return DateTime.UtcNow; }
        }
    }
}
