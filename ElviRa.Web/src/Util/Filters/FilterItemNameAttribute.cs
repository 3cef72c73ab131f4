/*
 * Declares a method-only attribute that carries one profile path string, readable through
 * ProfilePath.
 */
using System;

namespace ElviRa.Web.Util.Filters {
[AttributeUsage(AttributeTargets.Method)]
internal class FilterItemNameAttribute : System.Attribute {
    internal FilterItemNameAttribute(string profilePath) { 
        // Stored as given, with no null or empty check.
        ProfilePath = profilePath;
    }
    
    internal string ProfilePath { get; }
}
}
