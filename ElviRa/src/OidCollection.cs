/*
 * List of Oids built from a delimited token, from a sequence of names or from another collection.
 * Each name is resolved to an Oid, and names that fail to resolve are skipped. Token and ToString
 * join the Oid tokens with '|', the indexer filters by asset type, and Clone copies the Oids into
 * a new list.
 */
using System;
using System.Collections;
using ElviRa.Utility.Extensions;

namespace ElviRa
{
	public class OidCollection : System.Collections.Generic.List<Oid>
	{
		public OidCollection()
		{
		}

		public OidCollection(string token, INameResolver resolver)
			: this(token, resolver, null)
		{ } 

		public OidCollection(string token, INameResolver resolver, IAssetType relatedType)
		{
			if (string.IsNullOrEmpty(token)) return;
			string[] names = BuildNameArray(token);
			AddOids(names, resolver, relatedType);
		}

		public OidCollection(IEnumerable names, INameResolver resolver)
		{
			AddOids(names, resolver, null);
		}

		private void AddOids(IEnumerable names, INameResolver resolver, IAssetType relatedType)
		{
			foreach(string name in names)
			{
				Oid oid = GetOid(name, resolver, relatedType);
				if(oid != null)
				{
					Add(oid);
				}
			}
		}

		public OidCollection this[IAssetType assetType]
		{
			get
			{
				OidCollection result = new OidCollection();
				foreach(Oid oid in this)
				{
					// Null oids are skipped before the asset type check.
					if(!oid.IsNull && oid.AssetType.Is(assetType))
					{
						result.Add(oid);
					}
				}

				return result;
			}
		}

		public OidCollection(ICollection list) : this()
		{
			foreach (Oid o in list)
				Add(o);
		}

		public static readonly char[] ValidDelimiters = new[] {',', '|'};
		
		private static string[] BuildNameArray(string token)
		{
			// Only the first delimiter found is used: "a,b|c" splits on ',' into "a" and "b|c".
			foreach (char ch in ValidDelimiters)
				if (token.IndexOf(ch) >= 0)
					return token.Split(ch);
			return new[] { token };
		}

		private static Oid GetOid(string name, INameResolver resolver, IAssetType relatedType)
		{
			int id;
			// When a related type is given, bare numbers such as "42" become Oid(relatedType, 42)
			// without going through the resolver.
			if (relatedType != null && int.TryParse(name, out id))
				return new Oid(relatedType, id);
			return Oid.TryFromToken(name, resolver, out Oid oid) ? oid : null;
		}

		public string Token
		{
			get { return ToString("|"); }
		}

		public override string ToString()
		{
			return Token;
		}

		public string ToString(string seperator)
		{
			string[] tokens = new string[Count];
			for (int i = 0; i < Count; i++)
				tokens[i] = this[i].Token;
			return string.Join(seperator, tokens);
		}

		public OidCollection Clone()
		{
			// Passing this selects the ICollection constructor, which copies the same Oids into
			// the new list.
			return new OidCollection(this);
		}
	}
}
