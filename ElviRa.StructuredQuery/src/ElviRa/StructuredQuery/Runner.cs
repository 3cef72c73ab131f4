/*
 * Parses a YAML request body into query DTOs and runs each one through the services layer, giving
 * one result per DTO. Each DTO becomes a query rooted at a single object, or at an asset type when
 * From is not an object token. The query is then filled recursively with filters, ordering,
 * grouping, contexts, selections, nested queries, as-of time, find text and paging. A trace entry
 * is logged after each retrieval.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Globalization;
using ElviRa.Meta;
using FSharp;

namespace ElviRa.StructuredQuery {
  public class Runner {
    readonly IMetaModel meta;
    readonly IServices services;
    readonly bool validateKeys;

    public string TransactionTracePrefix { get; set; } = "v1.undefined";

    public Runner(IMetaModel meta, IServices services, bool validateKeys) {
      this.meta = meta;
      this.services = services;
      this.validateKeys = validateKeys;
    }

    QueryResult RunDto(Dto dto) {
      var query = DtoToQuery2(dto);
      var result = services.Retrieve(query);
      TransactionTraceHelper.logTransaction(dto, TransactionTracePrefix);
      return result;
    }

    public IEnumerable<QueryResult> QueryToResults(string body) {
      var dtos = Yaml.stringToDtos(body, validateKeys);
      return dtos
            .map(RunDto);
    }

    Query2 DtoToQuery2(Dto dto) {
      Oid oid;
      // When dto.From parses as an object token, the query targets that one object; otherwise From
      // is looked up as an asset type name.
      var query =
        Oid.TryFromToken(dto.From, meta, out oid)
          ? new Query2(oid)
          : new Query2(meta.GetAssetType(dto.From));
      query.ConsiderDeleted = dto.ConsiderDeleted;
      query.NeedTotal = dto.NeedTotal;
      FillQuery2FromDto(query.AssetType, query, dto);
      return query;
    }

    INameResolver NameResolver(INameResolver assetType) => new VirtualNameResolver(assetType, meta);

    void FillQuery2FromDto(INameResolver rootType, IQuery2 query, Dto dto) {
      // Filter names resolve against rootType, which for nested calls is the related asset type of
      // the parent attribute.
      Action<string> makeFilter =
        token => query.Filter2.FromToken(token, NameResolver(rootType));
      var scope = NameResolver(query.AssetType);
      foreach (var token in dto.Filters)
        makeFilter(token);
      // Each where pair becomes a name=value filter token, with the value wrapped by
      // Util.v1TokenWrap.
      dto.Wheres.@do((name, value) =>
        makeFilter(name + "=" + Util.v1TokenWrap(value)));

      if (dto.OrderBy.Count > 0)
        query.OrderBy = OrderBy.FromToken(string.Join(",", dto.OrderBy), scope);

      if (dto.GroupBy.Count > 0)
        query.GroupBy = GroupBy.FromToken(string.Join(",", dto.GroupBy), scope);

      foreach (var subq in dto.GroupQueries) {
        // Group queries whose From does not resolve to an attribute definition are skipped without
        // error.
        if (rootType.ResolveName(subq.From) is IAttributeDefinition def) {
          var type = def.RelatedAssetType;
          var q = query.GetGroupQuery(def);
          FillQuery2FromDto(type, q, subq);
        }
      }

      foreach (var filterContext in dto.Contexts)
        filterContext.match(
          (k, v) => { query.FilterContext.Add(k, v); },
          (k, vals) => { query.FilterContext.Add(k, new List<string>(vals)); }
        );

      // Expressions that resolve to anything other than an attribute definition are dropped by
      // oftype, and the alias is ignored.
      query.Selection.Add(dto.Selections.@do((expression, asname) => rootType.ResolveName(expression)).oftype<IAttributeDefinition>());
      foreach (var subq in dto.Subqueries) {
        if (rootType.ResolveName(subq.From) is IAttributeDefinition def) {
          var type = def.RelatedAssetType;
          var q = query.SubSelect(def);
          FillQuery2FromDto(type, q, subq);
        }
      }

      if (dto.Asof != null) {
        query.IsHistorical = true;
        // The value "All" keeps the query historical but sets no moment slice. Any other value is
        // parsed in invariant culture and adjusted to UTC, so an unparseable value throws.
        if (dto.Asof != "All") {
          query.MomentSlice =
            DateTime.Parse(
              dto.Asof,
              CultureInfo.InvariantCulture,
              DateTimeStyles.AdjustToUniversal);
        }
      }

      if (dto.Find != null) {
        // Without FindIn, the search covers the asset type's short name and name attributes.
        var findIn = dto.FindIn.Count > 0
          ? new AttributeSelection(string.Join(",", dto.FindIn), scope)
          : new AttributeSelection(new[] { query.AssetType.ShortNameAttribute, query.AssetType.NameAttribute });
        query.Find = new QueryFind(findIn, dto.Find);
      }
      dto.Page.match(
        () => { },
        (start, size) => {
          query.Paging.Start = start;
          query.Paging.Size = size;
        }
      );
    }
  }
}
