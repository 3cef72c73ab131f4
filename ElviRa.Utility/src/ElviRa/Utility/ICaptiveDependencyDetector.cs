/*
 * Declares one contract with a single parameterless, void Detect operation.
 */
namespace ElviRa.Utility {
    public interface ICaptiveDependencyDetector {
        void Detect();
    }
}
