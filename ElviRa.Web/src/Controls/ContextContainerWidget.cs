/*
 * Container that holds a list of context Oids and adds them to any context list, query or bubble
 * list passed up through it. The Oids come either from the ForceValue setting or from the first
 * asset found by a query built from this widget's config. They are resolved just before the child
 * widgets are created.
 */
namespace ElviRa.Web.Controls {
	using System.Collections.Generic;
	using System.Linq;

	using ElviRa.Utility;

	public class ContextContainerWidget : ContainerWidget
	{
		private List<Oid> _context;

		private void PopulateContext(List<Oid> c) {
			foreach (Oid o in this._context) {
                // An Oid is skipped when the list already holds one of the same asset type, so
                // only the first Oid per type is kept.
                if (!c.Any( existing => existing.AssetType == o.AssetType )) {
                    c.Add(o);
                }
            }
		}

		private void PopulateContext(IQuery2 q) {
			// Walks the chain of subqueries so every nested query gets the same context.
			while(q != null) {
				foreach (Oid o in this._context) {
					q.Context.Include(o.AssetType,o);
				}
				q = q.SubQuery;
			}
		}
		public override void BubbleContext(List<Oid> c) {
			PopulateContext(c);
			base.BubbleContext (c);
		}

		public override void BubbleQuery2(IQuery2 q) {
			PopulateContext(q);
			base.BubbleQuery2 (q);
		}

		protected override void PopulateBubbleList(BubbleList List) {
			foreach (Oid o in this._context) {
				List.Add("ContextAsset",o);
			}
			base.PopulateBubbleList (List);
		}
		
		/// <summary>
		/// The list is created here, so it exists only once the container is built; the bubbling
		/// overrides above read it.
		/// </summary>
		protected override void CreateContainer() {
			_context = new List<Oid>();
			EvaluateContext();
			base.CreateContainer ();
		}

		private void EvaluateContext() {
			string forceValue = this.Config["ForceValue"].Value;
			if (forceValue == null) {
				Query2Builder qb = new Query2Builder(this.Config, this.Meta, this.BubbleList);
				IQuery2 q = qb.Query();
				QueryResult results = Global.ServicesFrontEnd.Retrieve(q);
				// An empty result leaves the context empty; otherwise only the first asset is
				// used.
				if (results.Assets.Count != 0)
					this._context.Add(results.Assets[0].Oid);
			} else {
				_context.AddRange(Helper.ResolveContextOidCollection(forceValue));
			}
		}
	}
}
