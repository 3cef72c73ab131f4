using System.Collections.Generic;
using ElviRa.Meta;
using ElviRa.Relational;

namespace ElviRa.Web.Util.Localization
{
	/// <summary>
	/// Overrides are stored per language and key. The Statement methods return statements without
	/// running them, so several can go into one batch.
	/// </summary>
	public interface ILocalizationOverrideService
	{
	    /// <summary>
	    /// Retrieve a dictionary of all overrides for a given language
	    /// Keys will be the localization key, values will be the localized strings
	    /// </summary>
	    /// <param name="language">The target language, represented as a standard locale code (e.g. en-US)</param>
	    /// <returns>A dictionary containing all of the localization key/value pairs for the specified language</returns>
	    Dictionary<string, string> GetOverrides(string language);

        /// <summary>
        /// Retrieve a dictionary of overrides in one language given a set of keys
        /// Keys will be the localization key, values will be the localized strings
        /// </summary>
        /// <param name="language">The target language, represented as a standard locale code (e.g. en-US)</param>
        /// <param name="keys">The localization keys to retrieve</param>
        /// <returns>A dictionary containing the requested translations</returns>
        Dictionary<string, string> GetOverrides(string language, IEnumerable<string> keys);

        /// <summary>
        /// Retrieve a single overridden translation, given a language and key
        /// </summary>
        /// <param name="language">The target language, represented as a standard locale code (e.g. en-US)</param>
        /// <param name="key">The localization key to retrieve</param>
        /// <returns>The translation corresponding to the specified key, expressed in the specified language</returns>
        string GetOverride(string language, string key);

        /// <summary>
        /// Insert or update a translation and its corresponding key to the override table
        /// </summary>
        /// <param name="language">The target language, represented as a standard locale code (e.g. en-US)</param>
        /// <param name="key">The localization key for this override</param>
        /// <param name="value">The localized value</param>
        void UpsertOverride(string language, string key, string value);

        /// <summary>
        /// Insert or update a set of localizations to the override table
        /// </summary>
        /// <param name="language">The target language, represented as a standard locale code (e.g. en-US)</param>
        /// <param name="keyValues">The localization key/value pairs to insert or update</param>
        void UpsertOverrides(string language, IEnumerable<KeyValuePair<string, string>> keyValues);

        /// <summary>
        /// Insert a translation and its corresponding key to the override table
        /// </summary>
        /// <param name="language">The target language, represented as a standard locale code (e.g. en-US)</param>
        /// <param name="key">The localization key for this override</param>
        /// <param name="value">The localized value</param>
        void InsertOverride(string language, string key, string value);

        /// <summary>
        /// Update a translation and its corresponding key to the override table
        /// </summary>
        /// <param name="language">The target language, represented as a standard locale code (e.g. en-US)</param>
        /// <param name="key">The localization key for this override</param>
        /// <param name="value">The localized value</param>
        void UpdateOverride(string language, string key, string value);

        /// <summary>
        /// Remove a single key/value pair from the override table
        /// </summary>
        /// <param name="language">The target language, represented as a standard locale code (e.g. en-US) </param>
        /// <param name="key">The localization key for this override</param>
        void DeleteOverride(string language, string key);

        /// <summary>
        /// Remove a set of key/value pairs from the override table
        /// </summary>
        /// <param name="language">The target language, represented as a standard locale code (e.g. en-US) </param>
        /// <param name="keys">The target set of localization keys to delete</param>
        void DeleteOverrides(string language, IEnumerable<string> keys);

        /// <summary>
        /// Retrieve an Upsert Statement, bundled as a RelationalStatement (lower-level piece of the Upsert flow)
        /// </summary>
        /// <param name="language">The target language, represented as a standard locale code (e.g. en-US)</param>
        /// <param name="key">The localization key for this override</param>
        /// <param name="value">The localized value</param>
        /// <returns>An upserted Statement, to either update the specified override or insert it if it does not exist</returns>
        Statement UpsertOverrideStatement(string language, string key, string value);

        /// <summary>
        /// Retrieve an Insert Statement, bundled as a RelationalStatement (lower-level piece of the Insert flow)
        /// </summary>
        /// <param name="language">The target language, represented as a standard locale code (e.g. en-US)</param>
        /// <param name="key">The localization key for this override</param>
        /// <param name="value">The localized value</param>
        /// <returns>An inserted Statement, to insert an override into the override DB</returns>
        Statement InsertOverrideStatement(string language, string key, string value);

        /// <summary>
        /// Retrieve an Update Statement, bundled as a RelationalStatement (lower-level piece of the Update flow)
        /// </summary>
        /// <param name="language">The target language, represented as a standard locale code (e.g. en-US)</param>
        /// <param name="key">The localization key for this override</param>
        /// <param name="value">The localized value</param>
        /// <returns>An updated Statement, to update an existing override in the override DB</returns>
        Statement UpdateOverrideStatement(string language, string key, string value);

        /// <summary>
        /// Retrieve a Delete Statement, bundled as a RelationalStatement (lower-level piece of the Delete flow)
        /// </summary>
        /// <param name="language">The target language, represented as a standard locale code (e.g. en-US)</param>
        /// <param name="key">The localization key for this override to delete</param>
        /// <returns>A delete Statement, to remove an existing override's key/value pair from the override DB</returns>
        Statement DeleteOverrideStatement(string language, string key);

        /// <summary>
        /// Get all of the configured cultures in the override DB
        /// </summary>
        /// <returns>A list of language codes (e.g. en-US) representing all of the configured cultures in the override DB</returns>
        List<string> GetConfiguredCultures();

        /// <summary>
        /// Genereate a localization key (e.g. "Workitem_Number") from an attribute definition
        /// </summary>
        /// <param name="attributeDefinition">The attribute definition object for which to retrieve the associated key</param>
        /// <returns>A localization key for the specified attribute definition</returns>
        string GetLocalizationKeyFromAttributeDefinition(IAttributeDefinition attributeDefinition);

        /// <summary>
        /// Genereate a localization key (e.g. "Workitem_Number") from an asset type and attribute name
        /// </summary>
        /// <param name="assetType">The target asset type for this attribute</param>
        /// <param name="attributeName">The target attribute name</param>
        /// <returns>A localization key for the specified asset type and attribute</returns>

        string GetLocalizationKeyFromAttributeDefinitionParts(string assetType, string attributeName);
	}
}
