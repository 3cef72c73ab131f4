/*
 * Defines a filter term of asset type, attribute definition and action, and a list of such terms
 * parsed from a token shaped like "A,B,Include|C,D,Exclude". Term equality and hashing both use
 * the term's Token, so ArrayList lookups compare by content. Apply reads each term's asset type
 * from the query's context, changes the query filter once per context value, and then drops those
 * asset types from the context.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web {
	public class DynamicFilterTerm : ICloneable {
		public enum DynamicFilterTermType {
			Include,
			Exclude,
			Remove,
			Set
		}

		private IAssetType _assetType;
		public IAssetType AssetType {
			get { return _assetType; }
		}

		private IAttributeDefinition _attribDef;
		public IAttributeDefinition AttributeDefinition {
			get { return _attribDef; }
		}

		private DynamicFilterTermType _type;
		public DynamicFilterTermType Type {
			get { return _type; }
		}

		/// <summary>
		/// Expects "assetType,attribute,Type"; the third part must name a DynamicFilterTermType
		/// member exactly, as Enum.Parse here is case-sensitive.
		/// </summary>
		public DynamicFilterTerm(string token, IMetaModel svc) {
			string[] parts = token.Split(',');
			_assetType = svc.GetAssetType(parts[0]);
			_attribDef = svc.GetAttributeDefinition(parts[1]);
			_type = (DynamicFilterTermType)Enum.Parse(_type.GetType(), parts[2]);
		}

		public DynamicFilterTerm(IAssetType a, IAttributeDefinition d, DynamicFilterTermType t) {
			_assetType = a;
			_attribDef = d;
			_type = t;
		}

		public string Token {
			get {
				return _assetType.Token + "," + _attribDef.Token + "," + _type.ToString();
			}
		}

		public DynamicFilterTerm Clone() {
			return new DynamicFilterTerm(_assetType, _attribDef, _type);
		}

		object ICloneable.Clone() {
			return Clone();
		}

		public override bool Equals(object obj) {
			DynamicFilterTerm o = obj as DynamicFilterTerm;
			return o != null && Token == o.Token;
		}

		public static bool operator ==(DynamicFilterTerm a, DynamicFilterTerm b) {
			// Two null references are equal; one null against a non-null is not.
			if((object)a == null || (object)b == null){
				return (object)a == null && (object)b == null;
			}
			return a.Equals(b);
		}

		public static bool operator !=(DynamicFilterTerm a, DynamicFilterTerm b) {
			return !(a == b);
		}

		public override int GetHashCode() {
			return Token.GetHashCode();
		}
	}

	// exposes a subset of ArrayList methods
	public class DynamicFilter : IList {
		ArrayList _terms;

		public DynamicFilter() {
			_terms = new ArrayList();
		}

		/// <summary>
		/// An empty token gives an empty filter. Terms equal by Token within one token throw, but
		/// later Add and Insert calls do no such check.
		/// </summary>
		public DynamicFilter(string token, IMetaModel meta) : this() {
			string[] parts = token.Length == 0 ? new string[0] : token.Split('|');
			foreach(string s in parts) {
				DynamicFilterTerm term = new DynamicFilterTerm(s, meta);
				if(_terms.Contains(term)) {
					throw new Exception("Cannot add multiple DynamicFilterTerms to DynamicFilter");
				}
				_terms.Add(term);
			}
		}

		public DynamicFilterTerm this[int index] {
			get {
				return (DynamicFilterTerm)_terms[index];
			}
			set {
				_terms[index] = value;
			}
		}

		public void Insert(int index, DynamicFilterTerm value) {
			_terms.Insert(index, value);
		}

		/// <summary>
		/// Removes by Token equality and throws if the term is null or not present.
		/// </summary>
		public void Remove(DynamicFilterTerm value) {
			if(value == null) {
				throw new ArgumentNullException("DynamicFilterTerm");
			}
			int i = IndexOf(value);
			if(-1 == i) {
				throw new MetaException("Cannot remove nonexistent DynamicFilterTerm from DynamicFilter", value.Token);
			} else {
				RemoveAt(i);
			}
		}

		public bool Contains(DynamicFilterTerm value) {
			return _terms.Contains(value);
		}

		public int IndexOf(DynamicFilterTerm value) {
			if(value == null) {
				throw new ArgumentNullException("DynamicFilterTerm");
			}
			return _terms.IndexOf(value);
		}

		public int Add(DynamicFilterTerm value) {
			return _terms.Add(value);
		}

		public void Apply(IQuery2 q) {
			var assetTypesToInvalidate = new HashSet<IAssetType>();
			// Terms whose asset type has no context term are skipped and leave the context
			// untouched.
			foreach(DynamicFilterTerm t in this) {
				// if the contextmap has the assettype
				QueryContext.Term context = q.Context[t.AssetType];
				if(context != null) {
					// for each item in the contextterm
					foreach(object value in context.Values) {
						// Remove clears the attribute once for each context value, so its effect
						// does not depend on how many values there are.
						switch(t.Type) {
							case DynamicFilterTerm.DynamicFilterTermType.Include:
								q.Filter.Include(t.AttributeDefinition, value);
								break;
							case DynamicFilterTerm.DynamicFilterTermType.Exclude:
								q.Filter.Exclude(t.AttributeDefinition, value);
								break;
							case DynamicFilterTerm.DynamicFilterTermType.Remove:
								q.Filter.Remove(t.AttributeDefinition);
								break;
							case DynamicFilterTerm.DynamicFilterTermType.Set:
								q.Filter.Set(t.AttributeDefinition, true, value);
								break;
							default:
								break;
						}
					}
					assetTypesToInvalidate.Add(t.AssetType);
				}
			}
			// Removal waits until all terms have run because several terms can share an asset
			// type. Removing inside the loop would leave later terms with no context to read.
			foreach(IAssetType assetType in assetTypesToInvalidate) {
				q.Context.Remove(assetType);
			}
		}

		public bool IsReadOnly {
			get {
				return _terms.IsReadOnly;
			}
		}

		/// <summary>
		/// The non-generic IList members cast to DynamicFilterTerm, so adding any other type throws
		/// an InvalidCastException.
		/// </summary>
		object IList.this[int index] {
			get {
				return this[index];
			}
			set {
				this[index] = (DynamicFilterTerm)value;
			}
		}

		public void RemoveAt(int index) {
			_terms.RemoveAt(index);
		}

		void IList.Insert(int index, object value) {
			this.Insert(index, (DynamicFilterTerm)value);
		}

		void IList.Remove(object value) {
			this.Remove((DynamicFilterTerm)value);
		}

		bool IList.Contains(object value) {
			return this.Contains((DynamicFilterTerm)value);
		}

		public void Clear() {
			_terms.Clear();
		}

		int IList.IndexOf(object value) {
			return this.IndexOf((DynamicFilterTerm)value);
		}

		int IList.Add(object value) {
			return this.Add((DynamicFilterTerm)value);
		}

		public bool IsFixedSize {
			get {
				return _terms.IsFixedSize;
			}
		}

		public bool IsSynchronized {
			get {
				return _terms.IsSynchronized;
			}
		}

		public int Count {
			get {
				return _terms.Count;
			}
		}

		public void CopyTo(Array array, int index) {
			_terms.CopyTo(array, index);
		}

		public object SyncRoot {
			get {
				return _terms.SyncRoot;
			}
		}

		public IEnumerator GetEnumerator() {
			return _terms.GetEnumerator();
		}

		public string Token {
			get {
				StringBuilder s = new StringBuilder();
				foreach(DynamicFilterTerm t in _terms) {
					s.Append(t.Token);
					s.Append("|");
				}
				// The separator is appended after every term and the final '|' is trimmed, so an
				// empty filter yields an empty string.
				return s.ToString().TrimEnd(new char[] { '|' });
			}
		}
	}
}
