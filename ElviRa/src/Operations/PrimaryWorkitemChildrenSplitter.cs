using System.Collections.Generic;
using System;

namespace ElviRa.Operations
{
	internal class PrimaryWorkitemChildrenSplitter : WorkitemCopier
	{
        public PrimaryWorkitemChildrenSplitter(Services.SaveReason reason) : base (reason){ }

		private DB.Real _todo;
		private DB.Real _actual;
		private DB.Real _detailestimate;

		private const string ToDo = "ToDo";
		private const string Actuals = "Actuals.Value.@Sum";
		private const string DetailEstimate = "DetailEstimate";

		public override object CopyAsset(Oid oid, IDictionary<object,object> replacements, IServices svc, Meta.IMetaModel meta, string changeComment)
		{
			IAssetType type = oid.AssetType;
			IQuery2 select = new Query2(oid);

			foreach(IAttributeDefinition attr in type.GetAllAttributeDefinitions())
				if(!attr.IsReadOnly)
					select.Select(attr);
			foreach(DeepCopy dc in this.DeepCopyItems)
				select.Select(meta.GetAttributeDefinition(dc.Token));

			select.Select(Actuals);

			QueryResult result = svc.Retrieve(select);
			if(result.Assets.Count < 1)
				throw new DataException(string.Format("No such asset to copy: '{0}'", oid));
			Asset origasset = result.Assets[0];
			_todo = new DB.Real( origasset.GetAttribute(ToDo).Value);
			_actual = new DB.Real(origasset.GetAttribute(Actuals).Value);
			_detailestimate = new DB.Real(origasset.GetAttribute(DetailEstimate).Value);

			bool hasactuals = !_actual.IsNull && Math.Abs(_actual.ToDouble()) > 0.001d;
			bool zerotodo = !_todo.IsNull && Math.Abs(_todo.ToDouble()) < 0.001d;
			bool nulltodo = _todo.IsNull && hasactuals;
			
			if(zerotodo)
                return null;

			if(nulltodo)
			{
				origasset.SetAttributeValue(ToDo, 0.0d);
				svc.Save(origasset, Reason, null);
                return null;
			}

			if(!hasactuals)
			{
				//just a move operation
				IAttributeDefinition adef = meta.GetAttributeDefinition("Workitem.Parent");
				Oid origparent = (Oid)origasset.GetAttribute(adef).Value;
				Oid newparent = (Oid)replacements[origparent];
				origasset.SetAttributeValue(adef, newparent);
				svc.Save(origasset, Reason, null);
                return null;
			}
			return CopyWorkitem(type, origasset, replacements, svc, meta, changeComment);
		}

		private object CopyWorkitem(IAssetType type, Asset origasset, IDictionary<object,object> replacements, IServices svc, Meta.IMetaModel meta, string changeComment)
		{
			Asset newasset = svc.GetNewAsset(type, null);
			CopyAttributes(origasset, newasset, replacements);
			this.ProcessNewAsset(origasset, newasset, svc, meta);
			object saved = svc.Save(newasset, Reason, null);
			// The new mapping is stored in replacements before CopyMultiRelations receives that
			// dictionary.
			replacements[origasset.Oid.Momentless] = newasset.Oid.Momentless;
			CopyMultiRelations(origasset, svc, replacements, meta, changeComment);

			ProcessOriginalAsset(origasset, svc, changeComment);
			return saved;
		}

		protected override void ProcessNewAsset(Asset origasset, Asset newasset, IServices svc, Meta.IMetaModel meta)
		{
			newasset.SetAttributeValue(DetailEstimate, _todo.ToDouble());
		}

		protected override void ProcessOriginalAsset(Asset origasset, IServices svc, string changeComment)
		{
			if(!_detailestimate.IsNull && !_todo.IsNull)
			{
				double origdetail = Math.Max(0.0d, _detailestimate.ToDouble() - _todo.ToDouble());
				origasset.SetAttributeValue(DetailEstimate, origdetail);
			}

			origasset.SetAttributeValue(ToDo, 0.0d);
			svc.Save(origasset, Reason, null);
		}
	}
}
