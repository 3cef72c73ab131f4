namespace ElviRa.ServiceLocator
{
  /// <summary>
  /// Interface that defines the methods and properties that a Local Data class must implement.
  /// </summary>
  public interface ILocalData
  {
    /// <summary>
    /// Get or set a value given a key.
    /// </summary>
    /// <param name="key">The key of the value.</param>
    /// <returns>The value.</returns>
    object this[object key] { get; set; }

    /// <summary>
    /// Clear the values.
    /// </summary>
    void Clear();
  }
}
