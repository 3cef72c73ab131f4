namespace ElviRa.Utility {
    /// <summary>
    /// An interface that declares an adapter of sorts, to be used during data deserialization,
    /// e.g. to read Tinyint storage fields as Bool-ean values.
    /// </summary>
    public interface ITransformer {
        /// <summary>
        /// Converts one stored value into the shape the caller expects; input and output are
        /// untyped.
        /// </summary>
        object Transform(object input);
    }
}
