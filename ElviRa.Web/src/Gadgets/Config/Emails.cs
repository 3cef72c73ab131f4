/*
 * Parses a string of email addresses into MailAddress values, drops the entries that fail to
 * parse, and enumerates the rest as EmailAddress items. One constructor splits the input into
 * lines with a StringReader; the other splits on a given character, which ToString also uses to
 * join the addresses back together. An ArgumentException while parsing always just skips the
 * entry. A FormatException skips it too, or throws a DataException when throwOnError is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;

namespace ElviRa.Web.Gadgets.Config
{
    public class Emails : IEnumerable<EmailAddress>
    {
        private static readonly MailAddress[] Empty = new MailAddress[0];
        private readonly char _separator;
        /// <summary>
        /// Null or empty input keeps this shared empty array, so there are no addresses and
        /// ToString returns an empty string.
        /// </summary>
        private readonly MailAddress[] _addresses = Empty;

        public Emails(string emails, bool throwOnError = false)
        {
            // Used only by ToString; parsing reads lines, so "\r\n" and "\r" also separate
            // entries.
            _separator = '\n';
            if (!string.IsNullOrEmpty(emails))
                _addresses = Parse(emails, throwOnError).ToArray();
        }

        public Emails(string emails, char separator, bool throwOnError = false)
        {
            _separator = separator;
            if (!string.IsNullOrEmpty(emails))
                _addresses = Parse(emails, separator, throwOnError).ToArray();
        }

        private static IEnumerable<MailAddress> Parse(string emails, bool throwOnError)
        {
            using(var reader = new System.IO.StringReader(emails))
            {
                string line;
                while((line = reader.ReadLine()) != null)
                {
                    MailAddress address;
                    if(TryParse(line, out address, throwOnError))
                        yield return address;
                }
            }
        }

        private static IEnumerable<MailAddress> Parse(string emails, char separator, bool throwOnError)
        {
            foreach (var split in emails.Split(separator))
            {
                MailAddress address;
                if (TryParse(split, out address, throwOnError))
                    yield return address;
            }
        }

        private static bool TryParse(string email, out MailAddress address, bool throwOnError)
        {
            try
            {
                address = new MailAddress(email);
                return true;
            }
            catch(ArgumentException)
            {
                // fall
            }
            catch(FormatException)
            {
                // Only a FormatException honours throwOnError; an ArgumentException is skipped
                // even when throwOnError is true.
                if(throwOnError)
                    throw new DataException("Violation'Format'Emails");
            }
            address = null;
            return false;
        }

        public override string ToString()
        {
            // Uses MailAddress.ToString, which includes the display name when one was parsed, so
            // the text can differ from the input.
            return string.Join(_separator.ToString(), _addresses.Select(address => address.ToString()));
        }

        public IEnumerator<EmailAddress> GetEnumerator()
        {
            // Each enumeration creates new EmailAddress objects from the address and display name.
            return _addresses.Select(contact => new EmailAddress(contact.Address, contact.DisplayName)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
