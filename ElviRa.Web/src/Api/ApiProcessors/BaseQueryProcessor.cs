/*
 * Turns GET query-string parameters into an IQuery2 and runs it through Services.Retrieve.
 * DoAssetTypeQuery, DoAssetQuery and DoHistoricalAssetQuery each build the query by type or by oid
 * and apply the moment slice and historical flag. Each then adds, in a fixed order, whichever
 * select, where, with, find, sort and page parts it supports. Every parser reads the request
 * captured by the base class and wraps parse failures in ClientHttpException, so malformed
 * parameters come back to the client as request errors.
 */
using System;
using System.Globalization;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Util;

namespace ElviRa.Web.Api.ApiProcessors
{
	/// <summary>
	/// Base processor for all query inquests (GET).
	/// </summary>
	public class BaseQueryProcessor : BaseApiProcessor
	{
		protected virtual bool IsHistorical
		{
			get { return false; }
		}

		private bool ConsiderDeleted
		{
			get
			{
				// AsFlag is given false as the fallback, so deleted assets are left out unless the
				// parameter says otherwise.
				var consider = Request.QueryString["deleted"];
				return consider.AsFlag(false);
			}
		}

		private bool NeedTotal
		{
			get
			{
				// The ApiDefaultNeedTotal setting, with false as its default, is passed to AsFlag
				// as the fallback for the needTotal parameter.
				bool needTotalDefault = Configuration.GetBool("ApiDefaultNeedTotal", false);
				var needTotal = Request.QueryString["needTotal"];
				return needTotal.AsFlag(needTotalDefault);
			}
		}

		protected QueryResult DoAssetTypeQuery()
		{
			var query = new Query2(AssetType) { ConsiderDeleted = this.ConsiderDeleted, NeedTotal = NeedTotal };

			AddMomentSlice(query);
			AddQueryAttributes(AssetType, query);
			AddQueryFilter(AssetType, query);
			AddQueryFilterContext(query);
			AddQueryFind(AssetType, query);
			AddQuerySort(AssetType, query);
			AddQueryPaging(query);

			return Services.Retrieve(query);
		}

		protected Asset DoAssetQuery()
		{
			var query = CreateQuery(Oid);

			// With an attribute in the route, only that attribute is selected and relation name
			// expansion is skipped; otherwise the select parameter or the basic attribute set
			// applies.
			if (AttributeDefinition == null)
			{
				AddQueryAttributes(Oid.AssetType, query);
			}
			else
			{
				query.Selection.Add(AttributeDefinition);
			}
			AddQueryFilterContext(query);

			var result = Services.Retrieve(query);
			// An oid with no matching row becomes NotFound, and only the first asset of the result
			// is returned.
			if (result.Assets.Count == 0)
			{
				throw new ClientHttpException(System.Net.HttpStatusCode.NotFound);
			}
			return result.Assets[0];
		}

		protected QueryResult DoHistoricalAssetQuery()
		{
			var query = CreateQuery(Oid);

			// Set explicitly so the query is historical even when this runs in a processor whose
			// IsHistorical is false.
			query.IsHistorical = true;

			if (AttributeDefinition == null)
			{
				AddQueryAttributes(Oid.AssetType, query);
			}
			else
			{
				query.Selection.Add(AttributeDefinition);
			}
			// Filter, find and sort names resolve against the context's AssetType, while the
			// selection above uses the oid's own type.
			AddQueryFilter(AssetType, query);
			AddQueryFilterContext(query);
			AddQueryFind(AssetType, query);
			AddQuerySort(AssetType, query);
			AddQueryPaging(query);

			// Without a sort parameter, rows are ordered by the asset type's Moment attribute.
			if (query.OrderBy.Count == 0)
			{
				query.OrderBy = query.OrderBy.MajorSort(Oid.AssetType.GetAttributeDefinition("Moment"));
			}

			var result = Services.Retrieve(query);
			if (result.Assets.Count == 0)
			{
				throw new ClientHttpException(System.Net.HttpStatusCode.NotFound);
			}
			return result;
		}

		private IQuery2 CreateQuery(Oid oid)
		{
			var query = new Query2(oid) { ConsiderDeleted = this.ConsiderDeleted, NeedTotal = NeedTotal };
			AddMomentSlice(query);

			return query;
		}

		private void AddMomentSlice(IQuery2 q)
		{
			if (IsHistorical)
			{
				q.IsHistorical = true;
			}

			// MomentSlice is only assigned when asof is present, so without it the query keeps its
			// default slice.
			object momentslice;
			if (TryGetMomentSlice(out momentslice))
			{
				q.MomentSlice = momentslice;
			}
		}

		private bool TryGetMomentSlice(out object momentslice)
		{
			var asof = Request.QueryString["asof"];
			if (asof == null)
			{
				momentslice = null;
				return false;
			}

			try
			{
				int aint;
				// NumberStyles.None accepts digits only. So "1234" becomes the int 1234, while
				// text with a sign or spaces, or digits beyond int range, falls through to
				// DateTime.Parse.
				if (int.TryParse(asof, NumberStyles.None, CultureInfo.InvariantCulture, out aint))
				{
					momentslice = aint;
				}
				else
				{
					//be careful to interpret times the same way we return them: UTC
					momentslice = DateTime.Parse(asof, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
				}
			}
			catch (FormatException fx)
			{
				// Text that is neither a plain integer nor a parseable time is reported to the
				// client instead of being ignored.
				throw new ClientHttpException(fx);
			}

			return true;
		}

		private void AddQueryAttributes(IAssetType assettype, IQuery2 q)
		{
			// The long name select takes precedence when both select and sel are given.
			var select = Request.QueryString["select"] ?? Request.QueryString["sel"];
			if (select != null)
			{
				try
				{
					q.Selection.FromToken(select, NameResolver(assettype));
				}
				catch (MetaException mx)
				{
					throw new ClientHttpException("Invalid SEL parameter", mx);
				}
			}
			else
			{
				q.Selection.Add(assettype.GetBasicAttributeDefinitions());
			}
			// Runs on both branches, so relations in an explicit select also bring along their
			// related names.
			ExpandQueryAttributes(q.Selection);
		}

		private void ExpandQueryAttributes(AttributeSelection selection)
		{
			// Additions are gathered in a separate list and added after the loop, so the selection
			// is not changed while it is being enumerated.
			var extra = new System.Collections.ArrayList();
			foreach (IAttributeDefinition de in selection)
			{
				if (de.AttributeType == AttributeType.Relation)
				{
					var assettype = de.RelatedAssetType;
					var name = assettype.NameAttribute;
					if (name != null)
					{
						IAttributeDefinition ade;
						// For a relation with token T whose related type has a name attribute N,
						// this looks up the path "T.N"; a path the meta model does not know is
						// skipped.
						if (MetaModel.TryGetAttributeDefinition(de.Token + "." + name.Name, out ade))
						{
							extra.Add(ade);
						}
					}
					var sname = assettype.ShortNameAttribute;
					if (sname != null)
					{
						IAttributeDefinition sade;
						if (MetaModel.TryGetAttributeDefinition(de.Token + "." + sname.Name, out sade))
						{
							extra.Add(sade);
						}
					}
					// The relation's display-by attribute is added as it is, without a path
					// lookup.
					var rb = de.DisplayByAttribute;
					if (rb != null)
					{
						extra.Add(rb);
					}
				}
			}
			selection.Add(extra);
		}

		private void AddQueryFilter(IAssetType assettype, IQuery2 q)
		{
			string where = Request.QueryString["where"];
			if (where != null)
			{
				try
				{
					q.Filter2.FromToken(where, NameResolver(assettype));
				}
				catch (Exception ex)
				{
					// Every exception from filter parsing is wrapped here, not only MetaException
					// as in select, find and sort.
					throw new ClientHttpException("Invalid WHERE parameter", ex);
				}
			}
		}

		private void AddQueryFilterContext(IQuery2 q)
		{
			var scope = Request.QueryString["with"];
			if (scope != null)
			{
				try
				{
					q.FilterContext.FromToken(scope);
				}
				catch (Exception ex)
				{
					throw new ClientHttpException("Invalid WITH parameter", ex);
				}
			}
		}

		private void AddQueryFind(IAssetType assettype, IQuery2 q)
		{
			string find = Request.QueryString["find"];
			if (find != null)
			{
				var findin = new AttributeSelection();
				try
				{
					var findfind = Request.QueryString["findin"];
					// Without findin, the search covers the name and short name attributes,
					// whichever exist; if neither exists, the selection stays empty.
					if (findfind == null)
					{
						if (assettype.NameAttribute != null)
						{
							findin.Add(assettype.NameAttribute);
						}
						if (assettype.ShortNameAttribute != null)
						{
							findin.Add(assettype.ShortNameAttribute);
						}
					}
					else
					{
						findin = new AttributeSelection(findfind, NameResolver(assettype));
					}
				}
				catch (MetaException mx)
				{
					throw new ClientHttpException("Invalid FIND or FINDIN parameter", mx);
				}
				q.Find = new QueryFind(findin, find);
			}
		}

		private void AddQuerySort(IAssetType assettype, IQuery2 q)
		{
			string sort = Request.QueryString["sort"];
			if (sort != null)
			{
				try
				{
					q.OrderBy = OrderBy.FromToken(sort, NameResolver(assettype));
				}
				catch (MetaException mx)
				{
					throw new ClientHttpException("Invalid SORT parameter", mx);
				}
			}
		}

		private void AddQueryPaging(IQuery2 q)
		{
			string page = Request.QueryString["page"];
			if (page != null)
			{
				try
				{
					// The format is size[,start]. "25,50" sets Size 25 and Start 50, "25" sets
					// only Size, and parts after the second are ignored. Split always returns at
					// least one element, so an empty value fails int.Parse and is reported as an
					// invalid PAGE.
					string[] parts = page.Split(',');
					if (parts.Length >= 1)
					{
						q.Paging.Size = int.Parse(parts[0], CultureInfo.InvariantCulture);
					}
					if (parts.Length >= 2)
					{
						q.Paging.Start = int.Parse(parts[1], CultureInfo.InvariantCulture);
					}
				}
				catch (Exception ex)
				{
					throw new ClientHttpException("Invalid PAGE parameter", ex);
				}
			}
		}
	}
}
