/*
 * Copies an asset by reading it back from the server, building a new asset, transferring its
 * writable attributes, saving it, and then copying the related assets named by DeepCopy entries.
 * AssetCopier.CopyAsset runs a fixed sequence: retrieve, check, create, copy attributes, raise
 * NewAssetCreated, run the two Process hooks, save, record the old-to-new Oid mapping, then deep
 * copy. One replacements dictionary travels through the whole recursion. It holds attribute-token
 * format strings, skip flags and momentless Oid mappings, which later copies use to point at the
 * new assets instead of the old ones. Subclasses tune the behavior by overriding DeepCopyItems,
 * GetNewAsset, ShouldCopyAttribute and the Process hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElviRa;
using ElviRa.Meta;
using ElviRa.Utility;
using ElviRa.Localization;
using ElviRa.ServiceLocator;
using Services=ElviRa.Services;

namespace ElviRa
{
	/// <summary>
	/// Pairs an attribute-definition token, naming a relation of the source asset, with the copier
	/// that will copy each asset found through that relation.
	/// </summary>
	public struct DeepCopy
	{
		public readonly string Token;
		public readonly AssetCopier Copier;

		public DeepCopy(string token, AssetCopier copier)
		{
			Token = token;
			Copier = copier;
		}
	}

	public class AssetCreatedEventArgs : EventArgs
	{
		public Asset NewAsset { get; set; }
	}

	public class AssetCopier
	{
		protected readonly Services.SaveReason Reason;
		/// <summary>
		/// Raised once per copied asset, after its attributes are set and before the Process hooks
		/// and the save, so handlers can still change the new asset.
		/// </summary>
		public System.EventHandler<AssetCreatedEventArgs> NewAssetCreated;

		public AssetCopier(Services.SaveReason reason) {
			Reason = reason;
		}

		public object CopyAsset(Oid oid, IServices svc, IMetaModel meta, string changeComment)
		{
			return CopyAsset(oid, new Dictionary<object, object>(), svc, meta, changeComment);
		}

		public virtual object CopyAsset(Oid oid, IDictionary<object, object> replacements, IServices svc, IMetaModel meta, string changeComment) 
		{
			Asset oldasset = RetrieveOriginalAsset(oid, svc, meta);

			CheckCopyAsset(oldasset);

			Asset newasset = GetNewAsset(oid, svc, meta);

			CopyAttributes(oldasset, newasset, replacements);

			OnNewAssetCreated(newasset);

			ProcessNewAsset(oldasset, newasset, svc, meta);
			ProcessOriginalAsset(oldasset, svc, changeComment);

			object result = svc.Save(newasset, Reason, changeComment);
			
			// Recorded after the save and before the deep copies, so each related copy made below
			// swaps any attribute value equal to the original's momentless Oid for the new
			// asset's. The dictionary is shared, so these mappings accumulate across the whole
			// recursion.
			replacements[oldasset.Oid.Momentless] = newasset.Oid.Momentless;

			CopyMultiRelations(oldasset, svc, replacements, meta, changeComment);

			return result;
		}

		/// <summary>
		/// Builds the replacements dictionary from caller arguments. appendCopyOf defaults to true
		/// when args is null or lacks the key; otherwise its string is read with bool.Parse. When
		/// it is true and no entry exists yet, the Name token is mapped to a localized format
		/// string. A Dictionary&lt;object,object&gt; passed as args is reused and mutated rather
		/// than copied.
		/// </summary>
		public Dictionary<object, object> GetReplacementArguments(Oid oid, IDictionary args)
		{
			bool addappend = args == null || !args.Contains("appendCopyOf")
				|| bool.Parse((string)args["appendCopyOf"]);
			Dictionary<object, object> replacements = args as Dictionary<object,object> 
				?? new Dictionary<object, object>();
			IAttributeDefinition nameattr = oid.AssetType.GetAttributeDefinition("Name");
			if (addappend && !replacements.ContainsKey(nameattr.Token))
				replacements.Add(nameattr.Token, ServiceLocator.Locator.Resolve<ILocalizerResolver>().Resolve("Text'CopyOf"));
			
			if (args != null)
			{
				// Both flags are parsed from their string form and stored as bools, which is the
				// form ShouldCopyAttribute casts them to.
				if (args.Contains("skipRank"))
					replacements["skipRank"] = bool.Parse(args["skipRank"].ToString());
				if (args.Contains("skipStatus"))
					replacements["skipStatus"] = bool.Parse(args["skipStatus"].ToString());
			}

			return replacements;
		}

		/// <summary>
		/// Attribute names that are never selected when the original is retrieved.
		/// </summary>
		private readonly static string[] UnusedMultiAttributes = new[]
		                                                         	{
		                                                         		"MentionedInExpressions",
		                                                         		"Ideas"
		                                                         	};

		/// <summary>
		/// By default the new asset has the same asset type as the source; SubStoryGenerator
		/// overrides this.
		/// </summary>
		protected virtual Asset GetNewAsset(Oid oid, IServices svc, IMetaModel meta)
		{
			return svc.GetNewAsset(oid.AssetType, null);
		}

		/// <summary>
		/// Queries the one original asset, selecting every writable attribute plus read-only State
		/// attributes, except the excluded names, and each deep-copy relation. Throws DataException
		/// when nothing comes back.
		/// </summary>
		private Asset RetrieveOriginalAsset(Oid oid, IServices svc, IMetaModel meta)
		{
			IQuery2 query = new Query2(oid);
			var unusedMultiAttributes = UnusedMultiAttributes;
			foreach (IAttributeDefinition curattr in oid.AssetType.GetAllAttributeDefinitions())
			{
				if ((!curattr.IsReadOnly || AttributeType.State == curattr.AttributeType))
				{
					if (!unusedMultiAttributes.Contains(curattr.Name))
						query.Select(curattr);
				}
			}

			// Epic assets also select the Copy operation's validator attribute; CheckCopyAsset
			// gates Epic copies on Can("Copy").
			if (oid.AssetType.ToString() == "Epic")
			{
				query.Select(oid.AssetType.GetOperation("Copy").ValidatorAttribute);
			}
			
			foreach (var deepCopyItem in DeepCopyItems)
			{
				IAttributeDefinition deepcopydef = meta.GetAttributeDefinition(deepCopyItem.Token);
				// For multi-value relations, the Order attribute (or its base definition) of each
				// concrete related type becomes an ascending sort term on a subselect, so related
				// assets come back in rank order. If no concrete type has Order, the relation is
				// selected plainly below.
				if (deepcopydef.IsMultivalue)
				{
					var rankAttributes = deepcopydef.RelatedAssetType.ConcreteAssetTypes
						.Select(assetType => assetType["Order"] as IAttributeDefinition)
						.Where(attributeDefinition => attributeDefinition != null);
					var selection = rankAttributes
						.Aggregate(new AttributeSelection(), (selections, attributeDefinition) =>
							{
								selections.Add(attributeDefinition.Base ?? attributeDefinition);
								return selections;
							});
					var orderby = new OrderBy(selection.Select(rankAttr => new OrderBy.OrderTerm(rankAttr, Order.Ascending)));
					if (orderby.Count > 0)
					{
						IQuery2 subq = query.SubSelect(deepcopydef);
						subq.OrderBy = orderby;
						continue;
					}
				}

				query.Select(deepcopydef);
			}

			AddMoreSelection(oid, query);

			QueryResult res = svc.Retrieve(query);
			if (res.Assets.Count < 1)
			{
				throw new DataException(string.Format("No such asset to copy: '{0}'", oid));
			}
			
			return res.Assets[0];
		}

		/// <summary>
		/// Hook for subclasses to add selections to the retrieval query before it runs.
		/// </summary>
		public virtual void AddMoreSelection(Oid oid, IQuery2 q)
		{
		}

		/// <summary>
		/// An Epic copy is refused with DataException only when this copier has deep-copy items and
		/// Can("Copy") is false.
		/// </summary>
		public virtual void CheckCopyAsset(Asset asset) {
			if (asset.AssetType.ToString() == "Epic")
			{
				if (DeepCopyItems.Count() > 0)
				{
					if (!asset.Can("Copy"))
					{
						throw new DataException("Violation'CannotCopyEpic");
					}
				}
			}
		}

		private void OnNewAssetCreated(Asset newasset) {
			if (NewAssetCreated != null)
				NewAssetCreated(this, new AssetCreatedEventArgs {NewAsset = newasset});
		}

		/// <summary>
		/// skipStatus defaults to true unless the original is a template. It is stored in the
		/// shared dictionary, so the first asset copied decides it for the whole recursion. Each
		/// attribute is matched by name against the new asset's type, which may differ from the
		/// original's; unmatched or read-only targets are skipped.
		/// </summary>
		protected void CopyAttributes(Asset origasset, Asset newasset, IDictionary<object, object> replacements) {
			if (!replacements.ContainsKey("skipStatus"))
				replacements["skipStatus"] = !IsTemplate(origasset);

			foreach (IAttribute curattrib in origasset.Attributes)
			{
				IAttributeDefinition attribdef = curattrib.Definition;
				if (newasset.AssetType.TryGetAttributeDefinition(attribdef.Name, out attribdef)
					&& !attribdef.IsReadOnly
					&& ShouldCopyAttribute(curattrib, replacements))
				{
					CopySimpleAttribute(curattrib, newasset, replacements, attribdef);
				}
			}
		}

		/// <summary>
		/// True only when AssetState is present, non-null and equal to WorkitemState.Template.
		/// </summary>
		private static bool IsTemplate(Asset asset) {
			object val;
			return asset.TryGetAttributeValue("AssetState", out val)
				&& null != val && ((WorkitemState)val) == WorkitemState.Template;
		}

		/// <summary>
		/// Status is dropped when skipStatus is true; Rank attributes are dropped only when
		/// skipRank is present and true; every other attribute is copied.
		/// </summary>
		protected virtual bool ShouldCopyAttribute(ElviRa.IAttribute attrib, IDictionary<object, object> replacements) {
			if (attrib.Definition.Name == "Status" && replacements.ContainsKey("skipStatus") && (bool)replacements["skipStatus"])
				return false;
			return attrib.Definition.AttributeType != AttributeType.Rank
				|| !replacements.ContainsKey("skipRank") || !((bool) replacements["skipRank"]);
		}

		/// <summary>
		/// A single value gets one substitution, checked in this order. A Rank becomes its Before
		/// value. If a token entry exists, it is used as a format string with the original value as
		/// {0` and is then removed, so only the first asset copied gets it. Otherwise a value that
		/// is itself a key, such as a mapped Oid, is replaced. Multi-values use only key
		/// substitution. Values failing IsAssignableTo are skipped.
		/// </summary>
		protected static void CopySimpleAttribute(IAttribute attrib, Asset newasset, IDictionary<object,object> replacements,
		                                             IAttributeDefinition attribdef) {
			if (!attribdef.IsMultivalue)
			{
				object value = attrib.Value;
				if (attribdef.AttributeType == AttributeType.Rank)
				{   // Create new rank as Before requested one
					value = ((Rank)value).Before;
				}
				else if (replacements.ContainsKey(attribdef.Token))
				{
					value = string.Format((string)replacements[attribdef.Token], attrib.Value);
					replacements.Remove(attribdef.Token);
				}
				else if (replacements.ContainsKey(value))
				{
					value = replacements[value];
				}

				if (value.IsAssignableTo(attribdef))
					newasset.SetAttributeValue(attribdef, value);
			}
			else
			{
				foreach (object value in attrib.Values)
				{
					object copyof = replacements.ContainsKey(value) ? replacements[value] : value;
					if (copyof.IsAssignableTo(attribdef))
						newasset.AddAttributeValue(attribdef, copyof);
				}
			}
		}

		/// <summary>
		/// Related Oids come from the retrieved related assets when available, otherwise from the
		/// attribute's raw values cast to Oid; a missing attribute skips that item.
		/// </summary>
		protected void CopyMultiRelations(Asset origasset, IServices svc, IDictionary<object, object> replacements,
		                                  IMetaModel meta, string changeComment) {
			foreach (DeepCopy deepcopy in DeepCopyItems)
			{
				AssetList deepcopyassets;
				IAttributeDefinition attribdef = meta.GetAttributeDefinition(deepcopy.Token);
				IEnumerable<Oid> oids;
				if (origasset.TryGetRelatedAssets(attribdef, out deepcopyassets))
				{
					oids = from s in deepcopyassets select s.Oid;
				}
				else
				{
					IAttribute deepcopyattrib = origasset.GetAttribute(attribdef);
					oids = deepcopyattrib == null? null : from Oid s in deepcopyattrib.Values select s;
				}
				if (oids != null) CopyMultiRelation(deepcopy.Copier, oids, replacements, 
					svc, meta, changeComment);
			}
		}

		/// <summary>
		/// Each Oid is copied with the entry's own copier, sharing the same replacements
		/// dictionary.
		/// </summary>
		protected static void CopyMultiRelation(AssetCopier copier, IEnumerable<Oid> oids, 
			IDictionary<object, object> replacements, IServices svc, IMetaModel meta, string changeComment) {
			foreach (Oid curoid in oids)
				copier.CopyAsset(curoid, replacements, svc, meta, changeComment);
		}

		protected static readonly DeepCopy[] Empty = new DeepCopy[0];

		/// <summary>
		/// The base copier copies no related assets.
		/// </summary>
		protected virtual DeepCopy[] DeepCopyItems {
			get { return Empty; }		}

		protected virtual void ProcessNewAsset(Asset origasset, Asset newasset, IServices svc, IMetaModel meta) {	}
		protected virtual void ProcessOriginalAsset(Asset origasset, IServices svc, string changeComment) {	}
	}

	/// <summary>
	/// Attachments and links are copied with a plain AssetCopier, which has no deep-copy items, so
	/// copying stops one level below the issue.
	/// </summary>
	class IssueCopier : AssetCopier {
		private readonly DeepCopy[] _deepcopy;

		public IssueCopier() : base(Services.SaveReason.CopyIssue) {
			var assetcopier = new AssetCopier(Reason);
			_deepcopy = new[] {
			                  	new DeepCopy("Issue.Attachments", assetcopier),
			                  	new DeepCopy("Issue.Links", assetcopier)
			                  };
		}

		protected override DeepCopy[] DeepCopyItems {
			get { return _deepcopy; }
		}
	}

	class RequestCopier : AssetCopier {
		private readonly DeepCopy[] _deepcopy;

		public RequestCopier() : base(Services.SaveReason.CopyRequest) {
			var assetcopier = new AssetCopier(Reason);
			_deepcopy = new[] {
                              new DeepCopy("Request.Attachments", assetcopier),
                              new DeepCopy("Request.Links", assetcopier)
                              };
		}

    protected override DeepCopy[] DeepCopyItems {
			get { return _deepcopy; }
		}
	}

	class RegressionTestCopier : AssetCopier {
		public RegressionTestCopier() : base(Services.SaveReason.CopyRegressionTest)
		{
			var assetcopier = new AssetCopier(Reason);
			DeepCopyItems = new[] { new DeepCopy("RegressionTest.Attachments", assetcopier),
					new DeepCopy("RegressionTest.Links", assetcopier) };
		}

		protected override DeepCopy[] DeepCopyItems { get; }
	}

	public class WorkitemCopier : AssetCopier {
		public WorkitemCopier(Services.SaveReason reason) : base(reason) {	}
	}

	class WorkitemDeepCopier : WorkitemCopier {
		private readonly DeepCopy[] _deepcopy;

		public WorkitemDeepCopier() : this(Services.SaveReason.DeepCopyWorkitem) {}
		public WorkitemDeepCopier(Services.SaveReason reason) : base(reason) {
			var assetcopier = new AssetCopier(Reason);
			// Children and Subs reuse this copier, so whole subtrees are copied recursively with
			// the same reason. Attachments and links get one-level plain copies.
			_deepcopy = new[] {
			                  	new DeepCopy("Workitem.Children", this),
			                  	new DeepCopy("Workitem.Subs", this),
			                  	new DeepCopy("Workitem.Attachments", assetcopier),
			                  	new DeepCopy("Workitem.Links", assetcopier),
			                  };
		}

		protected override DeepCopy[] DeepCopyItems{
			get{ 	return _deepcopy; }
		}
	}

	public class SubStoryGenerator : WorkitemCopier {
		private readonly static string[] DeniedSingleAttributes = new[]
		                                                         	{
		                                                         		"Risk",
		                                                         		"Value"
		                                                         	};

		/// <summary>
		/// Always creates a Story. Its ShouldCopyAttribute replaces the base rule entirely, so
		/// skipStatus and skipRank have no effect here: only single-value attributes other than
		/// Risk and Value are copied.
		/// </summary>
		public SubStoryGenerator() : base(Services.SaveReason.BreakdownWorkitem) {}

		protected override Asset GetNewAsset(Oid oid, IServices svc, IMetaModel meta)
		{
			return svc.GetNewAsset(meta.GetAssetType("Story"), null);
		}

		protected override DeepCopy[] DeepCopyItems{
			get { return AssetCopier.Empty; }
		}

		protected override void ProcessNewAsset(Asset origasset, Asset newasset, IServices svc, IMetaModel meta) {
			// Set after CopyAttributes has run, so this value wins over any copied Super.
			newasset.SetAttributeValue("Super", origasset.Oid.Momentless);
			base.ProcessNewAsset(origasset, newasset, svc, meta);
		}

		protected override bool ShouldCopyAttribute(IAttribute attrib, IDictionary<object, object> replacements) {
			return !attrib.Definition.IsMultivalue
				&& !DeniedSingleAttributes.Contains(attrib.Definition.Name);
		}
	}

	/// <summary>
	/// Keeps the source's asset type. Among multi-value attributes only Owners is copied, and the
	/// listed single-value ones are withheld; the base skip flags are not consulted.
	/// </summary>
	public class SubEpicGenerator : WorkitemCopier {
		private readonly static string[] AllowedMultiAttributes = new[]
		                                                          	{
		                                                          		"Owners"
		                                                          	};
		private readonly static string[] DeniedSingleAttributes = new[]
		                                                          	{
		                                                          		"Swag",
		                                                          		"Value",
																		"Status",
																		"Category",
																		"Priority"
		                                                          	};

		public SubEpicGenerator() : base(Services.SaveReason.BreakdownWorkitem) {}

		protected override DeepCopy[] DeepCopyItems {
			get {
				return AssetCopier.Empty;
			}
		}

		protected override void ProcessNewAsset(Asset origasset, Asset newasset, IServices svc, IMetaModel meta) {
			newasset.SetAttributeValue("Super", origasset.Oid.Momentless);
			base.ProcessNewAsset(origasset, newasset, svc, meta);
		}

		protected override bool ShouldCopyAttribute(IAttribute attrib, IDictionary<object, object> replacements) {
			string attribname = attrib.Definition.Name;
			// Multi-value attributes are copied only when allowed; single-value ones unless their
			// name is denied.
			return attrib.Definition.IsMultivalue
				? AllowedMultiAttributes.Contains(attribname)
				: !DeniedSingleAttributes.Contains(attribname);
		}
	}

	public class TeamStoryStatusCopier : AssetCopier {
		private readonly Oid _team;

		public TeamStoryStatusCopier(Oid team) : base(Services.SaveReason.CopyAsset) {
			_team = team;
		}

		/// <summary>
		/// Puts the copy on the given team, gives it a fresh Order from Rank(DB.Null).Before, and
		/// removes the SelectedInSchemes values that CopyAttributes copied from the original.
		/// </summary>
		protected override void ProcessNewAsset(Asset origasset, Asset newasset, IServices svc, IMetaModel meta) {
			newasset.SetAttributeValue("Team", _team);
			newasset.SetAttributeValue("Order", new Rank(DB.Null).Before);
			newasset.RemoveAttributeValues("SelectedInSchemes", origasset.GetAttributeValues("SelectedInSchemes"));
			base.ProcessNewAsset(origasset, newasset, svc, meta);
		}
	}
}
