/*
 * Converts stored configuration text into typed values and back, on top of an IConfigTable that
 * keys rows by type and instance, either globally or per member. Reads pass the table's string
 * through one JSON serializer style, and writes serialize before storing. Deletes go straight to
 * the table.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.DocumentStorage;
using ElviRa.Web;

namespace ElviRa.Web {
	public class ConfigRepository : IConfigRepository, IGlobalConfigRepository, IPersonalConfigRepository {
		protected readonly IJsonSerializer _json;
		protected readonly IConfigTable _table;

		public ConfigRepository(IJsonSerializer json, IConfigTable table) {
			_table = table;
			_json = json;
		}

		private T Deserialize<T>(string json) {
			// A null stored value, such as a missing row, yields default(T) without calling the
			// serializer.
			return json == null ? default(T) : _json.Deserialize<T>(json, JsonSerializerStyle.ProfileConfigurationStyle);
		}

		private KeyValuePair<string, T> Deserialize<T>(KeyValuePair<string, string> pair) {
			return new KeyValuePair<string, T>(pair.Key, Deserialize<T>(pair.Value));
		}

		private string Serialize<T>(T value) {
			return _json.Serialize(value, JsonSerializerStyle.ProfileConfigurationStyle);
		}

		public string RetrieveString(string typerealm, string key, int memberid) {
			var val = _table.RetrievePersonal(memberid, typerealm, key);

			// Null and empty stored text both come back as null.
			if (string.IsNullOrEmpty(val)) {
				return null;
			}
			return DeserializeString(val);
		}

		
		private string DeserializeString(string json) {
			// If deserializing throws because the stored text is not a JSON string, the raw text
			// is returned unchanged.
			try { return Deserialize<string>(json); }
			catch { return json; }
		}

		public T RetrieveGlobal<T>(string type, string instance) {
			return Deserialize<T>(_table.RetrieveGlobal(type, instance));
		}

		public IEnumerable<KeyValuePair<string, T>> RetrieveGlobal<T>(string type) {
			// Each pair's value is only deserialized when the returned sequence is enumerated.
			return _table.RetrieveGlobal(type).Select(Deserialize<T>);
		}

		public T RetrievePersonal<T>(int member, string type, string instance) {
			return Deserialize<T>(_table.RetrievePersonal(member, type, instance));
		}

		public IEnumerable<KeyValuePair<string, T>> RetrievePersonal<T>(int member, string type) {
			return _table.RetrievePersonal(member, type).Select(Deserialize<T>);
		}

		public void StoreGlobal<T>(string type, string instance, T value) {
			_table.StoreGlobal(type, instance, Serialize(value));
		}

		public void StorePersonal<T>(int member, string type, string instance, T value) {
			_table.StorePersonal(member, type, instance, Serialize(value));
		}

		public void DeleteGlobal(string type, string instance) {
			_table.DeleteGlobal(type, instance);
		}

		public void DeletePersonal(int member, string type, string instance) {
			_table.DeletePersonal(member, type, instance);
		}
	}

	public class ConfigTableEntry {
		/// <summary>
		/// Null marks a global row, matching how ConfigTable filters on MemberID.
		/// </summary>
		public int? MemberID;
		public string Instance;
		public string Type;
		public string Value;
	}
}
