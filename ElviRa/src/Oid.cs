using System;
using System.Globalization;

namespace ElviRa {
	/// <summary>
	/// Identity of an asset: its asset type, its number (Key) and, for a historical view, the moment
	/// (audit ID) it is seen at. The token form is "Type:ID" or "Type:ID:Moment", for example
	/// "State:100" or "Story:1005:2231"; the null oid is "NULL". Equality covers the asset type,
	/// the key and the moment, so callers compare Momentless oids to ignore the moment.
	/// </summary>
	public class Oid : IEquatable<Oid> {
		const string NullToken = "NULL";

		public static readonly Oid Null = new Oid();

		readonly IAssetType _assettype;
		readonly int _id;
		readonly object _moment;

		private Oid() {
		}

		public Oid(IAssetType assettype, int id) : this(assettype, id, null) {
		}

		/// <summary>
		/// A null or DBNull moment gives an oid without a moment.
		/// </summary>
		public Oid(IAssetType assettype, int id, object moment) {
			if(assettype == null) {
				throw new ArgumentNullException("assettype");
			}
			_assettype = assettype;
			_id = id;
			_moment = moment == DB.Null ? null : moment;
		}

		public IAssetType AssetType {
			get { return _assettype; }
		}

		/// <summary>
		/// The asset number; DBNull for the null oid. Moniker returns its name instead.
		/// </summary>
		public virtual object Key {
			get { return IsNull ? DB.Null : _id; }
		}

		public bool IsNull {
			get { return ReferenceEquals(this, Null); }
		}

		public bool HasMoment {
			get { return _moment != null; }
		}

		/// <summary>
		/// The moment (an audit ID, boxed int), or null when the oid has none.
		/// </summary>
		public object Moment {
			get { return _moment; }
		}

		public Oid Momentless {
			get { return HasMoment ? new Oid(_assettype, _id) : this; }
		}

		/// <summary>
		/// The same asset as of another moment.
		/// </summary>
		public Oid AsOf(object moment) {
			return new Oid(_assettype, _id, moment);
		}

		/// <summary>
		/// The same asset as of the moment before this one, i.e. its state before the change that
		/// made this moment.
		/// </summary>
		public Oid JustBeforeMe() {
			if(!HasMoment) {
				throw new OidException("Oid has no moment", Token);
			}
			return new Oid(_assettype, _id, Convert.ToInt32(_moment) - 1);
		}

		public string Token {
			get {
				if(IsNull) {
					return NullToken;
				}
				string token = _assettype.Token + ":" + Convert.ToString(Key, CultureInfo.InvariantCulture);
				return HasMoment ? token + ":" + Convert.ToString(_moment, CultureInfo.InvariantCulture) : token;
			}
		}

		public override string ToString() {
			return Token;
		}

		/// <summary>
		/// Reads a token made by <see cref="Token"/>; the asset type name is looked up through the
		/// resolver. A key that is not a number names a <see cref="Moniker"/>.
		/// </summary>
		public static Oid FromToken(string token, INameResolver resolver) {
			if(token == null || token == NullToken) {
				return Null;
			}
			string[] parts = token.Split(':');
			if(parts.Length < 2 || parts.Length > 3 || parts[0].Length == 0 || parts[1].Length == 0) {
				throw new OidException("Invalid OID token", token);
			}
			IAssetType assettype;
			try {
				assettype = resolver.ResolveName(parts[0]) as IAssetType;
			}
			catch(Exception e) {
				throw new OidException("Unknown AssetType in OID token", token, e);
			}
			if(assettype == null) {
				throw new OidException("Unknown AssetType in OID token", token);
			}
			int id;
			if(!int.TryParse(parts[1], NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out id)) {
				if(parts.Length == 3) {
					throw new OidException("Invalid OID token", token);
				}
				return Moniker.FromName(assettype, parts[1]);
			}
			if(parts.Length == 2) {
				return new Oid(assettype, id);
			}
			int moment;
			if(!int.TryParse(parts[2], NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out moment)) {
				throw new OidException("Invalid OID moment", token);
			}
			return new Oid(assettype, id, moment);
		}

		public static bool TryFromToken(string token, INameResolver resolver, out Oid oid) {
			try {
				oid = FromToken(token, resolver);
				return true;
			}
			catch(OidException) {
				oid = null;
				return false;
			}
		}

		public override bool Equals(object obj) {
			return Equals(obj as Oid);
		}

		public virtual bool Equals(Oid other) {
			if((object)other == null) {
				return false;
			}
			if(ReferenceEquals(this, other)) {
				return true;
			}
			if(IsNull || other.IsNull || other.GetType() != GetType()) {
				return false;
			}
			return (object)_assettype == (object)other._assettype && _id == other._id && Equals(_moment, other._moment);
		}

		public override int GetHashCode() {
			if(IsNull) {
				return 0;
			}
			return HashCode.Hash(_assettype.GetHashCode(), _id, _moment == null ? 0 : _moment.GetHashCode());
		}

		public static bool operator ==(Oid a, Oid b) {
			return ReferenceEquals(a, b) || ((object)a != null && a.Equals(b));
		}

		public static bool operator !=(Oid a, Oid b) {
			return !(a == b);
		}
	}
}
