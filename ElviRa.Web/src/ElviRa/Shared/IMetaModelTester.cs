/*
 * Declares one parameterless Test operation with no return value.
 */
namespace ElviRa.Shared {
	public interface IMetaModelTester {
		void Test();
	}
}
