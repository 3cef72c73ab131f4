/*
 * Splits a typed list of email addresses into distinct addresses. Line breaks and semicolons
 * become commas, the result is parsed as a MailAddressCollection, and duplicates are dropped
 * ignoring case. Problems are added to Errors, which keep accumulating across calls on the same
 * instance, and an empty sequence is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Text.RegularExpressions;
using ElviRa.Utility.Extensions;

namespace ElviRa.Domain.Operations
{
    public class EmailAddressParser
    {
        private const string ActualSeparator = ",";
        private static readonly Regex AcceptedSeparatorTokens = new Regex(@"\r?\n|;", RegexOptions.Compiled);

        private readonly List<string> _errors = new List<string>();

        public IEnumerable<string> Errors { get { return _errors; } }

        public IEnumerable<string> ParseEmailAddress(string emails)
        {
            var clean = CleanString(emails);

            if (clean.IsBlank())
            {
                _errors.Add("Email'Required");
                return new string[] {};
            }

            try
            {
                return new HashSet<string>(new MailAddressCollection {clean}.Select(m => m.Address),
                                           StringComparer.OrdinalIgnoreCase);
            }
            catch (FormatException)
            {
                _errors.Add("FormatError'InvalidEmail'" + clean);
                return new string[] {};
            }
        }

        private static string CleanString(string emails)
        {
            // Null input is treated as empty, so it reports the required-address error instead of
            // throwing.
            return AcceptedSeparatorTokens.Replace((emails ?? string.Empty).Trim(), ActualSeparator);
        }
    }
}
