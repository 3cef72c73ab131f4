using System.Collections.Generic;

namespace ElviRa.EntityStorage {
	/// <summary>
	/// An ordered list property of an entity; changes to it count as changes of the entity.
	/// </summary>
	public interface Vector<T> : IList<T> {
	}
}
