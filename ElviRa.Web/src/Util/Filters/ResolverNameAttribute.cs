/*
 * Marks a method with a profile path string, readable afterwards through the read-only ProfilePath
 * property.
 */
using System;

namespace ElviRa.Web.Util.Filters
{
    [AttributeUsage(AttributeTargets.Method)]
    internal class ResolverNameAttribute : System.Attribute
    {
        internal ResolverNameAttribute(string profilePath)
        {
            ProfilePath = profilePath;
        }

        internal string ProfilePath { get; private set; }
    }
}
