/*
 * Adds building methods over OrderBase: Empty is a shared instance meaning no sorting, and
 * FromToken maps a null or empty token to it. Each MajorSort overload returns a new OrderBy with
 * the given term in front, leaving the receiver's terms unchanged.
 */
using System;
using ElviRa.Utility;
using System.Collections.Generic;

namespace ElviRa {

	using OrderTerm = OrderBase.OrderTerm;

	public class OrderBy : OrderBase {
		private OrderBy() : base(0) {}

		public static readonly OrderBy Empty = new OrderBy();

		public OrderBy(OrderTerm term) : base(term) {}

		public OrderBy(IAttributeDefinition attribdef, Order direction) : base(attribdef, direction) {}

		public OrderBy(IEnumerable<OrderTerm> terms) : base(terms) {}

		private OrderBy(OrderTerm term, OrderTerm[] terms, int skip, int maxkeep)
				: base(term, terms, skip, maxkeep) {}

		private OrderBy(string token, INameResolver svc)
				: base(token, svc) {}

		public static OrderBy FromToken(string token, INameResolver svc) {
			if(token == null || token.Length == 0) {
				return OrderBy.Empty;
			}
			return new OrderBy(token, svc);
		}

		/// <summary>
		/// Ascending, the default direction of a sort term.
		/// </summary>
		public OrderBy MajorSort(IAttributeDefinition attribdef) {
			return this.MajorSort(attribdef, Order.Ascending);
		}

		public OrderBy MajorSort(IAttributeDefinition attribdef, Order direction) {
			return this.MajorSort(attribdef, direction, int.MaxValue);
		}

		public OrderBy MajorSort(IAttributeDefinition attribdef, Order direction, int maxkeep) {
			return this.MajorSort(new OrderTerm(attribdef, direction), maxkeep);
		}

		public OrderBy MajorSort(OrderTerm term) {
			return this.MajorSort(term, int.MaxValue);
		}

		/// <summary>
		/// The Empty check compares by reference, so only the shared instance takes this shortcut,
		/// and maxkeep is not applied there. Otherwise an existing term on the same attribute is
		/// dropped; e.g. [A+, B+] with MajorSort(B-) gives [B-, A+].
		/// </summary>
		private OrderBy MajorSort(OrderTerm term, int maxkeep) {
			if(this == OrderBy.Empty) {
				return new OrderBy(term);
			}
			int skip = this.IndexOf(term.AttributeDefinition); //skip existing, lesser sort on same attribute
			return new OrderBy(term, this._terms, skip, maxkeep);
		}
	}
}
