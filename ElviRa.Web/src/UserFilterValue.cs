/*
 * Holds one default value string, set once at construction.
 */
namespace ElviRa.Web {
	public class UserFilterValue {
		public UserFilterValue(string defaultValue) {
			DefaultValue = defaultValue;
		}

		public string DefaultValue { get; private set; }
	}
}
