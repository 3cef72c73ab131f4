using System.Collections.Generic;

namespace ElviRa.Web.DomainServices {

	/// <summary>
	/// An ill-suited name, but kept for now to support backward compatibility.
	/// 
	/// This service is used to populate dropdown lists of allowable FONT FAMILIES
	/// and FONT SIZES. 
	/// 
	/// As of v22, the main concept of a "remembered font family and size" is gone. 
	/// Users specify the following independently:
	/// 
	///   1. Body font family
	///   2. Body font size
	///   3. Heading font family
	/// 
	/// These settings are all persisted in the user profile. Themes can 
	/// provide defaults for them.
	/// </summary>
	public interface IFontService {
		/// <summary>
		/// Maps a requested family to an allowed one so stored profile values stay within the
		/// dropdown choices.
		/// </summary>
		string GetValidFontFamily(string familyName);

		string GetValidFontSize(string sizeName);

		/// <summary>
		/// Keys and values feed the font family dropdown list.
		/// </summary>
		Dictionary<string, string> FontFamilies { get; }

		/// <summary>
		/// Keys and values feed the font size dropdown list.
		/// </summary>
		Dictionary<string, string> FontSizes { get; }
	}
}
