/*
 * Container whose bubbled context comes only from its ContextBubble setting and not from its
 * children. Each resolved non-null Oid is filed under its asset type and every base type. Context,
 * query and bubble-list requests each get the first Oid filed under this widget's AssetType, or
 * nothing. None of these overrides call the base versions.
 */
namespace ElviRa.Web.Controls {
    using System;
	using System.Collections;
	using System.Collections.Generic;

	using ElviRa.Utility;

	public class ForceBubbleContextContainerWidget : ContainerWidget {
		private Hashtable _bubble;

		public override void BubbleContext(List<Oid> c) {
			Oid o = this.GetBubbleContextOid(this.AssetType);
			if (o == Oid.Null) return;
			c.Add(o);
		}

		public override void BubbleQuery2(IQuery2 q) {	
			Oid o = this.GetBubbleContextOid(this.AssetType);
			if (o == Oid.Null) 
				return;
			q.Context.Include(this.AssetType,o);
		}
		protected override void PopulateBubbleList(BubbleList List) {	
			Oid o = this.GetBubbleContextOid(this.AssetType);
			if (o==Oid.Null) return;
			this.BubbleList.Add("ContextAsset",o);
		}

		/// <summary>
		/// Appends o to the list under token unless it is already present, then stores the list
		/// back. E.g. Oids a then b of the same type give [a, b].
		/// </summary>
		private static void BubbleMuddle(Oid o, Hashtable hash, string token) {
			ArrayList l = (ArrayList)hash[token];
			if (l == null)
				l = new ArrayList();
			if (l.Contains(o) == false)
				l.Add(o);
			if (l.Count > 0)
			{
				hash.Remove(token);
				hash.Add(token,l);
			}
		}

		private static void MuddleBubble(Oid o, Hashtable hash) {
			IAssetType at = o.AssetType;
			BubbleMuddle(o,hash,at.Token);
			for (at = at.Base; at!=null; at = at.Base)
				BubbleMuddle(o,hash,at.Token);
		}


		/// <summary>
		/// The table is built on the first call and reused. A type with no entry, or a null first
		/// entry, yields Oid.Null.
		/// </summary>
		private Oid GetBubbleContextOid(IAssetType type) {
			if (_bubble == null) {
				_bubble = new Hashtable();
				string s = this.Config["ContextBubble"].Value;
				if (s != null) {
					OidCollection c = Helper.ResolveContextOidCollection(s);
					foreach (Oid o in c) {
						if (o.IsNull == false)
							MuddleBubble(o,_bubble);
					}
				}
			}
			ArrayList l = (ArrayList)_bubble[type.Token];
			if (l == null)
				return Oid.Null;
			Oid retVal = l[0] as Oid;
			if (retVal == null)
				return Oid.Null;

			return retVal;
		}
	}
}
