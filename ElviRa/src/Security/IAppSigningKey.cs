/*
 * Exposes one application signing key as a raw byte array.
 */
namespace ElviRa.Security {
    public interface IAppSigningKey {
        byte[] AppSigningKey { get; }
    }
}
