/*
 * Wraps a request's raw string parameters together with a report's parameter configuration and
 * returns typed values. Every typed getter goes through GetParamConfigAndValue. That method
 * rejects names the report has not configured, picks the raw value or else the default, and
 * enforces the required flag. Each getter then returns null when there is no value and throws
 * InvalidValueException when the value cannot be converted. Required parameters are also checked
 * once, up front, in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Reports
{
    public class ReportQueryParameters
    {
        private readonly IDictionary<string, string> _rawParams;
        private readonly IDictionary<string, ReportQueryParameter> _parameterConfig;

        public ReportQueryParameters(IDictionary<string, string> rawParams, List<ReportQueryParameter> parameterConfig)
        {
            // Validate required parameters
            var missingParameters = parameterConfig.Where(x => x.Required).Where(x => !rawParams.ContainsKey(x.Name)).ToList();

            if (missingParameters.Any())
                throw new ParameterMissingException(missingParameters.Select(x => x.Name).ToArray());

            // Set up a map of name to parameter configuration
            _parameterConfig = parameterConfig.ToDictionary(x => x.Name, x => x);
            _rawParams = rawParams;
        }

        private void GetParamConfigAndValue(string paramName, out ReportQueryParameter config, out string value, string overriddenDefault = null)
        {
            try
            {
                config = _parameterConfig[paramName];
            }
            catch (KeyNotFoundException)
            {
                throw new ParameterNotConfiguredException(paramName);
            }

            // A value present in the request wins, even an empty string. Otherwise the caller's
            // overridden default is used before the configured one. For example,
            // GetBool("showClosedProjects", "true") with no raw value yields "true" rather than
            // the configured "false".
            value = !_rawParams.ContainsKey(paramName) ? overriddenDefault ?? config.Default : _rawParams[paramName];

            if (value == null && config.Required)
            {
                throw new ParameterMissingException(paramName);
            }
        }

        public DateTime? GetDate(string paramName)
        {
            ReportQueryParameter config;
            string value;
            GetParamConfigAndValue(paramName, out config, out value);
            if (value == null) return null;
            return ParseDate(paramName, value);
        }

        private static DateTime ParseDate(string paramName, string input)
        {
            DateTime dt;
            // Uses the invariant culture and converts the parsed time to UTC, so the result does
            // not depend on server culture.
            if (!DateTime.TryParse(input, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out dt))
            {
                throw new InvalidValueException(paramName);
            }
            return dt;
        }

        public int? GetInt(string paramName)
        {
            ReportQueryParameter config;
            string value;
            GetParamConfigAndValue(paramName, out config, out value);
            if (value == null) return null;
            try
            {
                // An empty or non-numeric string, or one outside the Int32 range, fails the
                // conversion and is reported as an invalid value for this parameter.
                return Convert.ToInt32(value);
            }
            catch(Exception)
            {
                throw new InvalidValueException(paramName);
            }
        }

        public double? GetDouble(string paramName)
        {
            ReportQueryParameter config;
            string value;
            GetParamConfigAndValue(paramName, out config, out value);
            if (value == null) return null;
            try
            {
                return Convert.ToDouble(value);
            }
            catch (Exception)
            {
                throw new InvalidValueException(paramName);
            }
        }

        public CubeQuery.TimeInterval? GetTimeInterval(string paramName)
        {
            ReportQueryParameter config;
            string value;
            GetParamConfigAndValue(paramName, out config, out value);
            if (value == null) return null;
            CubeQuery.TimeInterval timeInterval;
            // Names are matched without regard to case, so "week" and "Week" both parse.
            if (!Enum.TryParse(value, true, out timeInterval))
            {
                throw new InvalidValueException(paramName);
            }
            return timeInterval;
        }

        /// <summary>
        /// Reads no parameters. Week maps to Weekly and Day to Daily, and every other interval,
        /// Month included, gives a Monthly duration of the given period.
        /// </summary>
        public Duration GetDuration(int period, CubeQuery.TimeInterval interval)
        {
            var durationUnit = Duration.Unit.Monthly;
            switch (interval)
            {
                case CubeQuery.TimeInterval.Week:
                    durationUnit = Duration.Unit.Weekly;
                    break;
                case CubeQuery.TimeInterval.Day:
                    durationUnit = Duration.Unit.Daily;
                    break;
            }
            return new Duration(period, durationUnit);
        }

        public IAssetType GetAssetType(string paramName)
        {
            ReportQueryParameter config;
            string value;
            GetParamConfigAndValue(paramName, out config, out value);
            if (value == null) return null;
            try
            {
                return Helper.ToAssetType(value);
            }
            catch (Exception)
            {
                throw new InvalidValueException(paramName);
            }
        }

        public Oid GetOid(IMetaModel meta, string paramName)
        {
            ReportQueryParameter config;
            string value;
            GetParamConfigAndValue(paramName, out config, out value);
            if (value == null) return null;
            Oid oid;
            if (!Oid.TryFromToken(value, meta, out oid))
            {
                throw new InvalidValueException(paramName);
            }
            return oid;
        }

        public OidCollection GetOidCollection(IMetaModel meta, string paramName)
        {
            ReportQueryParameter config;
            string value;
            GetParamConfigAndValue(paramName, out config, out value);
            if (value == null) return null;
            // Parsing of the list text is left entirely to the OidCollection constructor, so
            // malformed input is not turned into InvalidValueException here.
            return new OidCollection(value, meta);
        }

        public bool? GetBool(string paramName, string overriddenDefault = null)
        {
            ReportQueryParameter config;
            string value;
            GetParamConfigAndValue(paramName, out config, out value, overriddenDefault);
            if (value == null) return null;
            try
            {
                // Convert.ToBoolean accepts only "true" or "false", ignoring case and surrounding
                // whitespace, so strings like "1" or "yes" raise InvalidValueException.
                return Convert.ToBoolean(value);
            }
            catch (Exception)
            {
                throw new InvalidValueException(paramName);
            }
        }

        public string GetString(string paramName)
        {
            ReportQueryParameter config;
            string value;
            GetParamConfigAndValue(paramName, out config, out value);
            // Returns the raw value or the default without conversion, and null when neither
            // exists.
            return value;
        }

        public bool HasValue(string paramName)
        {
            // Looks only at the request itself, so configured defaults do not count, and unlike
            // the getters it treats an empty string as no value.
            return _rawParams.ContainsKey(paramName) && !string.IsNullOrEmpty(_rawParams[paramName]);
        }
    }
}
