/*
 * Goal states map Active and Inactive onto the AssetState Active and Closed byte values.
 */
namespace ElviRa {
    public enum GoalState : byte {
        Active = AssetState.Active,
        Inactive = AssetState.Closed
    }
}
