/*
 * Declares typed configuration lookups by string key, each with a fallback value; only strings and
 * booleans have defaults.
 */
namespace ElviRa.Utility {
    /// <summary>
    /// Encapsulates configuration data access.
    /// </summary>
    public interface IProvideConfigurationData {
        string GetString(string key, string defaultValue = null);
        int GetInt(string key, int defaultValue);
        bool GetBool(string key, bool defaultvalue = false);
        T GetEnum<T>(string key, T defaultValue);
    }
}
