/*
 * Splits a comma-separated token into its parts. A null or empty token leaves no parts, so Count
 * is zero and there is nothing to index.
 */
namespace ElviRa.Web
{
    using System;

    public class ProfilePathCollection
    {
        private readonly string[] _parts;

        public ProfilePathCollection(string token)
        {
            if (string.IsNullOrEmpty(token))
            {
                return;
            }

            _parts = token.Split(',');
        }

        public int Count
        {
            // Reports zero when the constructor returned early and left the parts array unset.
            get { return _parts == null ? 0 : _parts.Length; }
        }

        public string this[int i]
        {
            get { return _parts[i]; }
        }
    }
}
