/*
 * Extension helpers that build registry key paths for a version and read values through
 * Reg.Default.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Setup.Utility
{
    public static class Extensions
    {
        public static string VersionKey(this Version version)
        {
            // For example, version 1.2.3 gives UninstallKey + "\(Versions)\1.2.3".
            return GlobalBase.UninstallKey + "\\(Versions)\\" + version;
        }

        public static string SetupKey(this Version version)
        {
            // Nested under the version key, e.g. "...\(Versions)\1.2.3\Setup".
            return version.VersionKey() + "\\Setup";
        }

        public static string RegValue(this string key, string name)
        {
            // The value is cast to string; a missing value that Reg returns as null stays null.
            return (string)Reg.Default.GetValue(key, name);
        }
        
        public static IEnumerable<string> RegValueNames(this string key)
        {
            return Reg.Default.GetValueNames(key);
        }

        public static bool RegKeyExists(this string key)
        {
            return Reg.Default.KeyExists(key);
        }

        public static int RegValueCount(this string key)
        {
            return Reg.Default.ValueCount(key);
        }
    }
}
