namespace ElviRa.Utility {
    /// <summary>
    /// Marker for an object resolved once per scope; a detector compares instances by reference.
    /// </summary>
    public interface ICaptiveDependency {
    }
}
