/*
 * Application states reuse the AssetState byte values for Active and Closed.
 */
namespace ElviRa {
    public enum ApplicationState : byte {
        Active = AssetState.Active,
        /// <summary>Revoked</summary>
        Revoked = AssetState.Closed // A.k.a. Deleted
    }
}
