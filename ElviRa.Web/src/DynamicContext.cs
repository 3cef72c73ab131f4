/*
 * Parses a '|'-separated token into context terms, each a "assetType,attribute" pair resolved
 * through the meta model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web {
	public class DynamicContextTerm {

		public IAssetType AssetType { get; private set; }
		public IAttributeDefinition AttributeDefinition { get; private set; }

		public DynamicContextTerm(string token, ElviRa.Services svc) {
			// Entries with fewer than two comma parts throw when indexing parts[1]; any parts
			// after the second are ignored.
			string[] parts = token.Split(',');
			AssetType = svc.Meta.GetAssetType(parts[0]);
			AttributeDefinition = svc.Meta.GetAttributeDefinition(parts[1]);
		}
	}

	public class DynamicContext : IEnumerable<DynamicContextTerm> {
		private readonly IList<DynamicContextTerm> _terms = new List<DynamicContextTerm>();

		public DynamicContext(string token, ElviRa.Services svc) {
			// A blank token leaves the context empty instead of producing one unparseable term.
			if (token.IsBlank()) {
				return;
			}

			string[] parts = token.Split('|');

			foreach(string s in parts) {
				_terms.Add(new DynamicContextTerm(s, svc));
			}
		}

		public IEnumerator<DynamicContextTerm> GetEnumerator() {
			return _terms.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
	}
}
