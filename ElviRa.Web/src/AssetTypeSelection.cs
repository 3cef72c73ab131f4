/*
 * Holds an unordered, duplicate-free set of asset types for a column or view. The set is built
 * from the types themselves or from a comma-separated token string resolved through the meta
 * model. Token strings pass through StripLegacyOptions and Resolve, so anything after a '|' is
 * ignored and blank entries are dropped. Equality is set equality and the hash is an
 * order-independent sum, so two selections that list the same types in a different order compare
 * and hash alike.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web {
	public class AssetTypeSelection : IEnumerable<IAssetType>, ICollection {
		protected readonly ISet<IAssetType> _assetTypes;

		public AssetTypeSelection() {
			_assetTypes = EmptySet<IAssetType>.Default;
		}

		public AssetTypeSelection(IEnumerable<IAssetType> assetTypes) {
			_assetTypes = new HashSet<IAssetType>(assetTypes);
		}

		public AssetTypeSelection(IEnumerable<string> assetTypeTokens, IMetaModel meta)
			: this(assetTypeTokens.Select(token => Resolve(token, meta)).Where(assetType => assetType != null)) {
		}

		/// <summary>
		/// A null token becomes an empty string, which splits into one empty entry that Resolve
		/// discards, giving an empty selection. For example, "Story|x,,Defect" yields the tokens
		/// Story and Defect.
		/// </summary>
		public AssetTypeSelection(string selectionToken, IMetaModel meta) : this((selectionToken ?? "").Split(',').Select(StripLegacyOptions), meta) { }

		private static string StripLegacyOptions(string token) {
			var tokenParts = token.Split('|');
			return tokenParts[0];
		}

		private static IAssetType Resolve(string assetTypeToken, IMetaModel meta) {
			return string.IsNullOrEmpty(assetTypeToken) ? null : meta.GetAssetType(assetTypeToken);
		}

		public AssetTypeSelection(params IAssetType[] types) : this((IEnumerable<IAssetType>)types) { }

		public string Token {
			get {
				return string.Join(",", _assetTypes.Select(att => att.Token).ToArray());
			}
		}
		public override string ToString() {
			return Token;
		}

		public override bool Equals(object obj) {
			var other = obj as AssetTypeSelection;
			return other != null && (this == other || _assetTypes.SetEquals(other._assetTypes));
		}

		public override int GetHashCode() {
			// Summing makes the hash independent of enumeration order, which matches the set
			// comparison in Equals.
			return _assetTypes.Aggregate(0, (hash, type) => hash + type.GetHashCode());
		}

		public bool IncludesAncestorOrDescendantOf(IAssetType value) {
			return _assetTypes.Any(element => element.Is(value) || value.Is(element));
		}

		IEnumerator<IAssetType> IEnumerable<IAssetType>.GetEnumerator() {
			return _assetTypes.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return _assetTypes.GetEnumerator();
		}

		public AssetTypeSelection Concrete {
			// Expands each type into its concrete types, and duplicates from overlapping
			// expansions collapse in the new set.
			get { return new AssetTypeSelection(this.SelectMany(assetType => assetType.ConcreteAssetTypes)); }
		}

		void ICollection.CopyTo(Array array, int index) {
			foreach (var type in _assetTypes) {
				array.SetValue(type, index++);
			}
		}
		public int Count {
			get { return _assetTypes.Count; }
		}
		object ICollection.SyncRoot {
			get { return this; }
		}
		bool ICollection.IsSynchronized {
			get { return false; }
		}
	}
}
