namespace ElviRa.SystemConfig
{
  public enum CryptoType
  {
    TripleDES,
    AES,

    // Other names callers use for the same two ciphers (Rijndael is the AES cipher).
    TripleDes = TripleDES,
    Des = TripleDES,
    Aes = AES,
    Rijndael = AES
  }

  /// <summary>
  /// The contract for objects that simply need to read configuration values by key name.
  /// </summary>
  public interface ISystemConfigData
  {
    string this[string name] { get; }
  }

  /// <summary>
  /// Interface that allows for setting a name/value pair into System Config.
  /// </summary>
  public interface IModifySystemConfig
  {
    void SetSystemConfigValue(string name, string value);
  }

  /// <summary>
  /// Reads typed configuration values by key, falling back to a default.
  /// </summary>
  public interface IConfigReader
  {
    /// <summary>
    /// Each getter returns the supplied default when the key yields no value.
    /// </summary>
    bool GetBool(string key, bool @default);
    string GetString(string key, string @default);
    int GetInt(string key, int @default);
    /// <summary>
    /// cryptoType selects the algorithm the stored value was encrypted with.
    /// </summary>
    string GetEncryptedString(string key, string @default, CryptoType cryptoType);
  }

  /// <summary>
  /// Writes typed configuration values by key.
  /// </summary>
  public interface IConfigWriter
  {
    void SetBool(string key, bool value);
    void SetString(string key, string value);
    void SetInt(string key, int value);
    /// <summary>
    /// Unlike the reader, no crypto type is passed, so the writer picks the algorithm itself.
    /// </summary>
    void SetEncryptedString(string key, string value);
  }
}
