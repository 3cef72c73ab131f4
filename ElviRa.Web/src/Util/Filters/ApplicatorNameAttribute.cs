/*
 * Attribute, repeatable on methods, that stores a profile path given at construction in its
 * read-only ProfilePath.
 */
using System;

namespace ElviRa.Web.Util.Filters
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    internal class ApplicatorNameAttribute : System.Attribute
    {
        internal ApplicatorNameAttribute(string profilePath)
        {
            ProfilePath = profilePath;
        }

        internal string ProfilePath { get; private set; }
    }
}
