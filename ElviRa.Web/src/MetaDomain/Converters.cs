/*
 * Holds a converter that stores Duration values as text, writing them with ToString and reading
 * them back with Duration.Parse.
 */
using System;
using ElviRa.EntityStorage.Conversion;

namespace ElviRa.Web.MetaDomain
{
    public class Converters
    {
        [Converter(typeof(Duration))]
        public class DurationConverter : ConverterImpl<Duration> {
            protected override Duration From(string input) {
                return Duration.Parse(input);
            }
            protected override string To(Duration input) {
                return input.ToString();
            }
        }
    }
}
