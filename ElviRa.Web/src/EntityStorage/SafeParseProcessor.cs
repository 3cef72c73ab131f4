using ElviRa.EntityStorage.Conversion;

namespace ElviRa.EntityStorage {
	/// <summary>
	/// Reads stored user data: what no longer fits the entity types (a type, property or entity
	/// that is gone, a value that no longer reads) is dropped instead of failing the whole space.
	/// </summary>
	public class SafeParseProcessor : ParseProcessor {
		public SafeParseProcessor(IImplementationMap map, IEntitySpace space, ITypeConverter converter)
			: base(map, space, converter) {}

		protected override void Fail(string message) {
		}
	}
}
