/*
 * Represents a sort order as an ordered array of terms, each pairing an attribute definition with
 * a direction. Terms can be given directly, merged behind a new leading term, or parsed from a
 * comma-separated token such as "+A,-B", and Token writes them back in that same form.
 */
using System;
using System.Collections;

namespace ElviRa {
	using OrderTerm = OrderBase.OrderTerm;


	public class OrderBase : IEnumerable {
		protected OrderTerm[] _terms;

		protected OrderBase(int count) {
			this._terms = new OrderTerm[count];
		}

		protected OrderBase(System.Collections.Generic.IEnumerable<OrderTerm> terms) {
			this._terms = System.Linq.Enumerable.ToArray(terms);
		}

		protected OrderBase(OrderTerm term)
				: this(1) {
			this._terms[0] = term;
		}

		protected OrderBase(IAttributeDefinition attribdef, Order direction) :
				this(new OrderTerm(attribdef, direction)) {}

		/// <summary>
		/// Puts term first and copies the others after it, dropping the one at index skip and
		/// stopping at maxkeep entries. For example, terms [A+, B-, C+] with term B+ and skip 1
		/// give size min(3, maxkeep) and the result [B+, A+, C+]; with skip -1 nothing is dropped
		/// and the array is one longer.
		/// </summary>
		protected OrderBase(OrderTerm term, OrderTerm[] terms, int skip, int maxkeep)
				: this(Math.Min(terms.Length + (skip < 0 ? 1 : 0), maxkeep)) {
			this._terms[0] = term;
			for(int src = 0, dst = 1; src < terms.Length && dst < maxkeep; src++) {
				if(src != skip) {
					this._terms[dst++] = terms[src];
				}
			}
		}

		/// <summary>
		/// Empty pieces and unknown attribute names yield null terms, which are filtered out, so
		/// the result can have fewer terms than the token has pieces.
		/// </summary>
		protected OrderBase(string token, INameResolver svc) {
			string[] termtokens = token.Split(',');
			this._terms = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(System.Linq.Enumerable.Select(termtokens,
				(string termtoken) => OrderTerm.FromToken(termtoken, svc)), term => term != null));
		}

		public int Count {
			get { return this._terms.Length; }
		}

		public OrderTerm this[int index] {
			get { return this._terms[index]; }
		}

		/// <summary>
		/// Compares attribute definitions by reference and returns -1 when none matches.
		/// </summary>
		protected int IndexOf(IAttributeDefinition attribdef) {
			for(int i = 0; i < this.Count; i++) {
				if((object)this[i].AttributeDefinition == (object)attribdef) {
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Returns null instead of throwing when the attribute is not part of the order.
		/// </summary>
		public OrderTerm this[IAttributeDefinition attribdef] {
			get {
				int i = this.IndexOf(attribdef);
				if(i >= 0) {
					return this[i];
				} else {
					return null;
				}
			}
		}

		public string Token {
			get {
				string token = string.Empty;
				for(int i = 0; i < this.Count; i++) {
					if(i > 0) {
						token += ",";
					}
					token += this[i].Token;
				}
				return token;
			}
		}

		public override string ToString() {
			return this.Token;
		}
		
		IEnumerator IEnumerable.GetEnumerator() {
			return this._terms.GetEnumerator();
		}

		public class OrderTerm {
			private IAttributeDefinition _attribdef;
			private Order _direction;

			public OrderTerm(IAttributeDefinition attribdef, Order direction) {
				if(attribdef == null) {
					throw new ArgumentNullException("attribdef");
				}
				this._attribdef = attribdef;
				this._direction = direction;
			}

			/// <summary>
			/// With no prefix the direction is ascending; a prefix is stripped before the name is
			/// resolved.
			/// </summary>
			internal static OrderTerm FromToken(string token, INameResolver svc) {
				if(token == null || token.Length == 0) {
					return null;
				}
				Order direction = Order.Ascending;
				if(token[0] == '+') {
					direction = Order.Ascending;
					token = token.Substring(1);
				}
				else if(token[0] == '-') {
					direction = Order.Descending;
					token = token.Substring(1);
				}
				IAttributeDefinition attribdef = (IAttributeDefinition)svc[token];
				if(attribdef == null) {
					return null;
				}
				return new OrderTerm(attribdef, direction);
			}
			
			public IAttributeDefinition AttributeDefinition {
				get { return this._attribdef; }
			}

			public Order Direction {
				get { return this._direction; }
			}

			public string Token {
				get {
					string prefix = this._direction == Order.Ascending ? "+" : "-";
					string name = this._attribdef.Token;
					return prefix + name;
				}
			}

			public override string ToString() {
				return this.Token;
			}
		}
	}
}
