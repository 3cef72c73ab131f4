/*
 * Maps one quota entry's attributes to typed values. Validators require a duration of at least
 * one, limits of zero or more, and start and end bounds inside one UTC day.
 * ThrottleConfigurationProvider copies each element into a QuotaDefinition.
 */
using System;
using System.Configuration;
using ElviRa.Module.ApiRateLimit.Models;

namespace ElviRa.Module.ApiRateLimit.Configuration
{
    public class QuotaConfigurationElement : ConfigurationElement
    {
        [ConfigurationProperty("duration", DefaultValue = "1", IsRequired = true, IsKey = true)]
        [IntegerValidator(MinValue = 1)]
        public int Duration => (int)base["duration"];

        /// <summary>
        /// Every limit defaults to zero. QuotaPolicy.ToString leaves zero limits out, and
        /// ShouldTrackSize counts only byte limits above zero.
        /// </summary>
        [ConfigurationProperty("requestLimit", DefaultValue = "0", IsRequired = false)]
        [IntegerValidator(MinValue = 0)]
        public int RequestLimit => (int)base["requestLimit"];

        [ConfigurationProperty("byteLimit", DefaultValue = "0", IsRequired = false)]
        [LongValidator(MinValue = 0)]
        public long ByteLimit => (long)base["byteLimit"];

        [ConfigurationProperty("errorLimit", DefaultValue = "0", IsRequired = false)]
        [IntegerValidator(MinValue = 0)]
        public int ErrorLimit => (int)base["errorLimit"];

        [ConfigurationProperty("timeLimit", DefaultValue = "0", IsRequired = false)]
        [IntegerValidator(MinValue = 0)]
        public int TimeLimit => (int)base["timeLimit"];

        /// <summary>
        /// The start may be any time within the day, while the end runs from one second up to a
        /// full day. Keeping both defaults marks the quota as not windowed in
        /// QuotaDefinition.IsWindowed.
        /// </summary>
        [ConfigurationProperty("utcStart",
            IsRequired = false, IsKey = true, DefaultValue = "00:00:00")]
        [TimeSpanValidator(MinValueString = "00:00:00", MaxValueString = "23:59:59")]
        public TimeSpan UtcStart => (TimeSpan)base["utcStart"];

        [ConfigurationProperty("utcEnd",
            IsRequired = false, IsKey = true, DefaultValue = "1.00:00:00")]
        [TimeSpanValidator(MinValueString = "00:00:01", MaxValueString = "1.00:00:00")]
        public TimeSpan UtcEnd => (TimeSpan)base["utcEnd"];
    }
}
