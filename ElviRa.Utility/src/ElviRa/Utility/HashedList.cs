/*
 * Maps each key to a list of values in a Hashtable. Every write locks the table and stores a
 * freshly built list, so a list this class has already handed out is never changed in place.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;

namespace ElviRa.Utility {
	public class HashedList<KType, VType> {
		private readonly Hashtable _table = new Hashtable();

		public IEnumerable<VType> this[KType key] {
			get {
				// A missing key yields EmptyEnumerable<VType>.Default instead of null, and the
				// read takes no lock.
				return (IList<VType>)_table[key] ?? EmptyEnumerable<VType>.Default;
				}
		}

		public void ReplaceAll(KType key, IEnumerable<VType> values) {
			var valueList = values.ToList();
			lock (_table) {
				_table[key] = valueList;
			}
		}

		public void Add(KType key, VType value) {
			lock (_table) {
				_table[key] = this[key].Except(value).Append(value).ToList();
			}
		}

		public void Remove(KType key, VType value) {
			lock (_table) {
				_table[key] = this[key].Except(value).ToList();
			}
		}
	}
}
