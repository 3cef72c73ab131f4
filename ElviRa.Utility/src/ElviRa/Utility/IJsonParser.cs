using System.IO;

namespace ElviRa.Utility {
    /// <summary>
    /// Interface specifying the JSON parsing contracts.
    /// </summary>
    public interface IJsonParser {
        /// <summary>
        /// Three input forms for the same parse; the result comes back untyped as object.
        /// </summary>
        object Parse(string json);
        object Parse(Stream stream);
        object Parse(TextReader reader);
    }
}
