namespace ElviRa.Web.Util {
	/// <summary>Base class for a single explicit primary key which uniquely identifies a
	/// dynamic or 'settable' object within its namespace. Always immutable once constructed.</summary>
	public class SharedKey {

		/// <summary>Zero-length instance</summary>
		public static SharedKey Empty = new SharedKey(string.Empty);

		/// <summary>The name or value of the key.</summary>
		public readonly string Name;

		/// <summary>
		/// Name is the raw token as given. A null token makes Token, GetHashCode and ToString
		/// return or use null, and GetHashCode then throws.
		/// </summary>
		private SharedKey(string token) {
			Name = token;
		}

		/// <summary>Parses a string, assuming it is the name of this key</summary>
		/// <param name="token">The token</param>
		/// <returns>A SharedKey instance corresponding to the specified token.</returns>
		public static SharedKey FromToken(string token) {
			return new SharedKey(token);
		}

		/// <summary>Retrieve the string token of this instance.</summary>
		public virtual string Token {
			get { return Name; }
		}

		/// <summary>Friendly ToString override.</summary>
		/// <returns>The string token</returns>
		public override string ToString() {
			return Token;
		}

		/// <summary>Compute hashcodes based on the string token</summary>
		/// <returns>Hash code of the string token.</returns>
		public override int GetHashCode() {
			return Token.GetHashCode();
		}

		/// <summary>Test equality by comparing request string tokens</summary>
		/// <param name="obj">This object or another SharedKey to test for equality</param>
		/// <returns>True if this object and the other are equal</returns>
		public override bool Equals(object obj) {
			var that = obj as SharedKey;
			// Equality compares Token, which a subclass can override, so keys of different
			// subclasses can compare equal when their tokens match.
			return that != null && Token == that.Token;
		}

		/// <summary>Test for two objects for equality based on their tokens.</summary>
		/// <param name="a">Left operand</param>
		/// <param name="b">Right operand</param>
		/// <returns>True if the strings of the two operands are equal, false otherwise.</returns>
		public static bool operator ==(SharedKey a, SharedKey b) {
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return ReferenceEquals(a, null) && ReferenceEquals(b, null);
			return a.Equals(b);
		}

		/// <summary>Test for two objects for inequality based on their tokens.</summary>
		/// <param name="a">Left operand.</param>
		/// <param name="b">Right operand.</param>
		/// <returns>True if the strings of the two operands are not equal, false otherwise.</returns>
		public static bool operator !=(SharedKey a, SharedKey b) {
			return !(a == b);
		}

	}
}
