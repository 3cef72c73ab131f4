namespace ElviRa.Utility {
  /// <summary>
  /// Interface specifying a type that can be explcitly asked to serialize itself to JSON.
  /// </summary>
  public interface IJsonSerializable {
    /// <summary>
    /// The type writes itself to the given writer instead of relying on reflection-based
    /// serialization.
    /// </summary>
    void Serialize(JsonWriter writer);
  }
}
