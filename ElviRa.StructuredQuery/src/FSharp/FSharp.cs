/*
 * Turns YAML query text into `Dto` objects and writes a built `Dto` to telemetry as flat key/value
 * pairs. `Yaml.stringToDtos` reads every YAML document in the text. Each document root is either
 * one query mapping or a sequence of them, and each query becomes a `Dto`. When key validation is
 * on, each query mapping is first checked against the `WhiteList` keyword tree by the `Parsing`
 * helpers, and unknown keys raise `InvalidQueryException` with a path-style message.
 * `TransactionTraceHelper.logTransaction` walks a `Dto` by reflection, recursing into subqueries
 * and group queries under indexed prefixes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using ElviRa.EventTracing;
using ElviRa.Utility.Extensions;
using YamlDotNet.RepresentationModel;

namespace FSharp
{
  internal static class Polyfill
  {
    /// <summary>
    /// Builds a new list and leaves both inputs unchanged.
    /// </summary>
    public static IList<T> append<T>(this IList<T> list1, IList<T> list2) => list1.Concat(list2).ToList();
    public static string concat(this IEnumerable<string> strings, string sep) => string.Join(sep, strings);
    public static void @do<T, U>(this IEnumerable<KeyValuePair<T, U>> map, Action<KeyValuePair<T, U>> action)
    {
      foreach (var kvp in map)
        action(kvp);
    }
    public static void @do<T, U>(this IEnumerable<Tuple<T, U>> tuples, Action<T, U> action)
    {
      foreach (var tuple in tuples)
        action(tuple.Item1, tuple.Item2);
    }
    public static IEnumerable<V> @do<T, U, V>(this IEnumerable<Tuple<T, U>> tuples, Func<T, U, V> func)
      => tuples.Select(tuple => func(tuple.Item1, tuple.Item2));
    public static IList<U> @do<T, U>(this IEnumerable<T> source, Func<T, U> func) => source.Select(func).ToList();
    public static Exception failwith(string message) => new ElviRa.StructuredQuery.InvalidQueryException(message);
    public static int @int(string value) => int.Parse(value, CultureInfo.InvariantCulture);
    public static Exception invalidArg(string name, string message) => new ArgumentException(message, name);
    public static void iter<T>(this IList<T> source, Action<T> action)
    {
      foreach (var item in source)
        action(item);
    }
    public static void iteri<T>(this IList<T> source, Action<int, T> action)
    {
      var i = 0;
      foreach (var item in source)
        action(i++, item);
    }
    public static IEnumerable<U> map<T, U>(this IEnumerable<T> list, Func<T, U> mapping) => list.Select(mapping);
    public static void match<T, U>(this Tuple<T, U> tuple, Action None, Action<T, U> Some)
    {
      if (tuple == null)
        None();
      else
        Some(tuple.Item1, tuple.Item2);
    }
    /// <summary>
    /// Returns default(T) when nothing matches, which is null for the reference types used here.
    /// </summary>
    public static T tryFind<T>(Func<T, bool> predicate, IList<T> list) => list.FirstOrDefault(predicate);
    /// <summary>
    /// Yields null for a missing key rather than throwing, so callers can chain null-tolerant
    /// lookups.
    /// </summary>
    public static V TryFind<K, V>(this IDictionary<K, V> dic, K key) where V : class
    {
      var value = (V)null;
      dic.TryGetValue(key, out value);
      return value;
    }
  }
  internal static class Seq
  {
    public static bool isEmpty<T>(this IEnumerable<T> source) => !source.Any();
  }
}
namespace ElviRa.StructuredQuery
{
  using FSharp;

  /// <summary>
  /// Holds a named context value that is either a single string or a list of strings, and is never
  /// null.
  /// </summary>
  public class Context
  {
    public string Name { get; }
    public object Value { get; }
    private Context(string name, object value)
    {
      if (name == null || value == null)
        throw new ArgumentNullException();
      Name = name;
      Value = value;
    }
    public static Context Single(string name, string value) => new Context(name, value);
    public static Context List(string name, IList<string> values) => new Context(name, values);
    /// <summary>
    /// Dispatches on the runtime type of `Value`: a string goes to `Single`, and anything else is
    /// cast to `IList&lt;string&gt;` for `List`.
    /// </summary>
    internal void match(Action<string, string> Single, Action<string, IList<string>> List)
    {
      if (Value is string)
        Single(Name, (string)Value);
      else
        List(Name, (IList<string>)Value);
    }
  }
  public class Dto
  {
    public IList<Tuple<string, string>> Wheres { get; set; }
    public IList<string> Filters { get; set; }
    public IList<string> FindIn { get; set; }
    public IList<Context> Contexts { get; set; }
    public IList<Tuple<string, string>> Selections { get; set; }
    public IList<Dto> Subqueries { get; set; }
    public IList<Dto> GroupQueries { get; set; }
    public Tuple<int, int> Page { get; set; }
    public IList<string> OrderBy { get; set; }
    public IList<string> GroupBy { get; set; }
    public string From { get; set; }
    public string Asof { get; set; }
    public string Find { get; set; }
    public string RootName { get; set; }
    public bool NeedTotal { get; set; }
    public bool ConsiderDeleted { get; set; }
  }
  public class InvalidQueryException : Exception
  {
    public InvalidQueryException(string message)
      : base(message)
    {
    }
  }
  /// <summary>
  /// Forms a tree of allowed key names for whitelisting, and is reused to describe trees of
  /// offending keys in validation errors.
  /// </summary>
  internal class Keyword
  {
    public readonly string Name;
    public readonly Keyword[] Keywords;
    internal Keyword(string name, params Keyword[] keywords)
    {
      Name = name;
      Keywords = keywords;
    }
  }
  internal static class WhiteList
  {
    /// <summary>
    /// Only `page` declares child keys, so it is the only keyword whose nested mapping is checked
    /// during validation.
    /// </summary>
    public static readonly Keyword[] keywords = new[]
      { new Keyword("select")
      , new Keyword("sel")
      , new Keyword("asof")
      , new Keyword("filter")
      , new Keyword("group")
      , new Keyword("find")
      , new Keyword("sort")
      , new Keyword("findin")
      , new Keyword("where")
      , new Keyword("from")
      , new Keyword("with")
      , new Keyword("page", new Keyword("start"), new Keyword("size"))
      , new Keyword("needTotal")
      , new Keyword("deleted")
      };
    public readonly static string[] ignoredKeyword = new[] { "update", "execute" };
  }
  public partial class Yaml
  {
    /// <summary>
    /// Holds exactly one of a string, a list or a mapping, so at most one of `Scalar`, `List` and
    /// `Mapping` is non-null.
    /// </summary>
    private readonly object _value;
    private Yaml(object value)
    {
      if (value == null) throw new ArgumentNullException();
      _value = value;
    }
    public Yaml(string scalar) : this((object)scalar) { }
    public Yaml(IList<Yaml> list) : this((object)list) { }
    public Yaml(IDictionary<string, Yaml> mapping) : this((object)mapping) { }
    public string Scalar => _value as string;
    public IList<Yaml> List => _value as IList<Yaml>;
    public IDictionary<string, Yaml> Mapping => _value as IDictionary<string, Yaml>;
    /// <summary>
    /// The parameter `Mapping` shadows the property: the function runs only when it is given and
    /// this node is a mapping, otherwise `f()` supplies the result.
    /// </summary>
    internal T match<T>(Func<Yaml, T> Mapping, Func<T> f) => Mapping != null && this.Mapping != null ? Mapping(this) : f();
    /// <summary>
    /// Loading happens on first enumeration, because the method is a lazy iterator that yields one
    /// root per YAML document.
    /// </summary>
    private static IEnumerable<Yaml> ofReader(TextReader reader)
    {
      var stream = new YamlStream();
      stream.Load(reader);
      foreach (var doc in stream.Documents)
        yield return ofYamlNode(doc.RootNode);
    }
    /// <summary>
    /// `node` is the label that starts each error path, for example "root" or "subquery 2".
    /// </summary>
    private static Yaml validateYaml(Yaml rootNode, string node)
    {
      var errorLog = rootNode.generateErrorList(WhiteList.keywords);
      if (errorLog.Length > 0)
        throw FSharp.Polyfill.failwith("Invalid key at node(s): " + Parsing.toErrorMessage(errorLog, node));
      else
        return rootNode;
    }
    public static IEnumerable<Yaml> ofString(string txt) => ofReader(new StringReader(txt));
    private static Yaml removeIgnoredNodes(Yaml rootNode)
    {
      return rootNode;
    }
    /// <summary>
    /// Items are labelled 1-based, so the first item of a list validated as "subquery" reports
    /// errors under "subquery 1".
    /// </summary>
    private static IList<Dto> validateMappingsInList(IList<Yaml> mappingList, string node)
     => mappingList.Select((mapping, i) => validateYaml(mappingList[i], $"{node} {i + 1}").toValidatedDto()).ToList();

    /// <summary>
    /// Converts this query mapping without key validation, and nested subqueries and group queries
    /// are converted the same way. `NeedTotal` is not read here, so it stays false.
    /// </summary>
    private Dto toDto()
    {
      var me = this;
      Func<string, Yaml> item = (string n) => me.key(n);
      Func<string, IList<Yaml>> items = (string n) => me.seqsNamed(n);
      Func<string, string> str = (string n) => item(n).scalar();
      Func<string, IList<string>> strs = (string n) => items(n).scalars();
      Func<string, IList<Tuple<string, string>>> kvs = (string n) => item(n).isMapping(n).toKVs();
      Func<string, IList<Context>> context = (string n) => item(n).toContexts();

      // `select` and `sel` are merged; in each, a scalar entry becomes a selection and a mapping
      // entry becomes a subquery. A mapping given directly rather than inside a sequence yields
      // nothing, because `seqs` returns an empty list for mappings.
      var sels = FSharp.Polyfill.append(items("select"), items("sel"));
      var fromExpression = str("from");
      if (fromExpression == null) throw FSharp.Polyfill.failwith("Improper from clause");
      // For example, "Orders as o" gives From "Orders" and RootName "o", while "Orders" alone sets
      // both to "Orders".
      var from = Parsing.parseAliasPhrase(fromExpression);
      // Missing or empty gives false; any other text must be "true" or "false", ignoring case, or
      // `bool.Parse` throws `FormatException`.
      var deleted = str("deleted");
      return new Dto
      {
        From = from.Item1,
        RootName = from.Item2,
        Asof = str("asof"),
        Selections = sels.scalars().Select(Parsing.parseAliasPhrase).ToList(),
        Subqueries = sels.mappings().Select(sel => sel.toDto()).ToList(),
        Filters = strs("filter"),
        Wheres = kvs("where"),
        Contexts = context("with"),
        Find = str("find"),
        FindIn = strs("findin"),
        OrderBy = strs("sort"),
        GroupBy = strs("group"),
        GroupQueries = items("group").mappings().Select(i => i.toDto()).ToList(),
        ConsiderDeleted = !string.IsNullOrEmpty(deleted) && bool.Parse(deleted),
        Page = item("page")?.match<Tuple<int, int>>(
          page =>
          {
            // When `page` is a mapping, both `start` and `size` must be present integer scalars; a
            // missing one reaches `int.Parse` as null and throws.
            var start = page.key("start").scalar();
            var size = page.key("size").scalar();
            return Tuple.Create(FSharp.Polyfill.@int(start), FSharp.Polyfill.@int(size));
          },
           () => null
              )
      };
    }
    /// <summary>
    /// Mirrors `toDto`, but it also reads `needTotal`, and each subquery or group mapping is
    /// whitelist-checked before conversion.
    /// </summary>
    private Dto toValidatedDto()
    {
      var me = this;
      Func<string, Yaml> item = (string n) => me.key(n);
      Func<string, IList<Yaml>> items = (string n) => me.seqsNamed(n);
      Func<string, string> str = (string n) => item(n).scalar();
      Func<string, IList<string>> strs = (string n) => items(n).scalars();
      Func<string, IList<Tuple<string, string>>> kvs = (string n) => item(n).isMapping(n).toKVs();
      Func<string, IList<Context>> context = (string n) => item(n).toContexts();

      // Under `group`, scalar entries become `GroupBy` names and mapping entries become validated
      // group queries.
      var sels = FSharp.Polyfill.append(items("select"), items("sel"));
      var fromExpression = str("from");
      if (fromExpression == null) throw FSharp.Polyfill.failwith("Improper from clause");
      var from = Parsing.parseAliasPhrase(fromExpression);
      var needTotalMaybe = str("needTotal");
      var deleted = str("deleted");
      return new Dto
      {
        From = from.Item1,
        RootName = from.Item2,
        Asof = str("asof"),
        Selections = sels.scalars().Select(Parsing.parseAliasPhrase).ToList(),
        Subqueries = validateMappingsInList(sels.mappings(), "subquery"),
        Filters = strs("filter"),
        Wheres = kvs("where"),
        Contexts = context("with"),
        Find = str("find"),
        FindIn = strs("findin"),
        OrderBy = strs("sort"),
        GroupBy = strs("group"),
        NeedTotal = !string.IsNullOrEmpty(needTotalMaybe) && bool.Parse(needTotalMaybe),
        ConsiderDeleted = !string.IsNullOrEmpty(deleted) && bool.Parse(deleted),
        GroupQueries = validateMappingsInList(items("group").mappings(), "grouping subquery"),
        Page = item("page")?.match<Tuple<int, int>>(
          page =>
          {
            var start = page.key("start").scalar();
            var size = page.key("size").scalar();
            return Tuple.Create(FSharp.Polyfill.@int(start), FSharp.Polyfill.@int(size));
          },
           () => null
              )
      };
    }
    /// <summary>
    /// A root that is neither a mapping nor a sequence throws `InvalidQueryException`. A sequence
    /// item that is not a mapping has no `from` and fails with "Improper from clause".
    /// </summary>
    public static IList<Dto> stringToDtos(string s, bool validateKeys)
    {
      var list = new List<Dto>();
      if (validateKeys)
      {
        foreach (var response in ofString(s))
        {
          var mappings = response.Mapping;
          var lists = response.List;
          if (mappings != null)
          {
            // Validation happens before conversion, so an unknown key is reported even if
            // conversion would also fail.
            list.Add(validateYaml(response, "root").toValidatedDto());
          }
          else if (lists != null)
          {
            // Items in a root sequence are labelled "root at query 1", "root at query 2", and so
            // on in error messages.
            foreach (var yamlNode in validateMappingsInList(lists, "root at query"))
            {
              list.Add(yamlNode);
            }
          }
          else
          {
            throw FSharp.Polyfill.failwith("Root item must be a query mapping, or a sequence of query mappings");
          }
        }
        return list;
      }
      else
      {
        foreach (var response in ofString(s))
        {
          var mappings = response.Mapping;
          var lists = response.List;
          if (mappings != null)
          {
            list.Add(response.toDto());
          }
          else if (lists != null)
          {
            foreach (var yamlNode in lists)
            {
              list.Add(yamlNode.toDto());
            }
          }
          else
          {
            throw FSharp.Polyfill.failwith("Root item must be a query mapping, or a sequence of query mappings");
          }
        }
        return list;
      }
    }
  }
  internal static class Parsing
  {
    /// <summary>
    /// The match is ordinal and case-sensitive on the first " as "; "a as b as c" gives ("a", "b as
    /// c").
    /// </summary>
    internal static Tuple<string, string> parseAliasPhrase(string expression)
    {
      var aliasIndex = expression.IndexOfOrdinal(" as ");
      if (aliasIndex >= 0)
        return Tuple.Create(expression.Substring(0, aliasIndex), expression.Substring(aliasIndex + " as ".Length));
      else
        return Tuple.Create(expression, expression);
    }
    /// <summary>
    /// Returns null when the node is null, is not a mapping, or lacks the key, so lookups can chain
    /// on absent nodes.
    /// </summary>
    internal static Yaml key(this Yaml yaml, string k)
    {
      if (yaml == null) return null;
      var mappings = yaml.Mapping;
      if (mappings == null) return null;
      return FSharp.Polyfill.TryFind(mappings, k);
    }
    internal static string scalar(this Yaml yaml) => yaml?.Scalar;
    /// <summary>
    /// Non-scalar items are dropped silently.
    /// </summary>
    internal static IList<string> toStringList(IList<Yaml> vals) => vals.Select(value => value.Scalar).Where(s => s != null).ToList();
    /// <summary>
    /// A missing node gives an empty list. A value that is not a scalar throws `ArgumentException`
    /// naming the key.
    /// </summary>
    internal static IList<Tuple<string, string>> toKVs(this Yaml yaml) =>
          yaml?.Mapping?.Select(kvp =>
          {
            var scalar = kvp.Value.Scalar;
            if (scalar != null) return Tuple.Create(kvp.Key, scalar);
            else throw FSharp.Polyfill.invalidArg(kvp.Key, $"Key \"{kvp.Key}\" must have corresponding scalar value");
          }).ToList() ?? new List<Tuple<string, string>>();

    /// <summary>
    /// A missing node passes through as null, but a scalar or list, such as `where: x`, throws.
    /// </summary>
    internal static Yaml isMapping(this Yaml yaml, string n)
    {
      if (yaml?.Mapping != null)
        return yaml;
      else if (yaml == null)
        return null;
      else
        throw FSharp.Polyfill.invalidArg(n, $"Unaccepted value for query parameter.");
    }
    /// <summary>
    /// Returns true when `s` occurs in the array.
    /// </summary>
    internal static bool checkNodeExistence(string s, string[] ignoredKeyword)
    {
      if (FSharp.Polyfill.tryFind(item => item == s, ignoredKeyword) != null)
        return true;
      else return false;
    }
    /// <summary>
    /// Records an unknown key as a leaf error. For a known key, the value is checked recursively
    /// only when that keyword declares children, so `where` contents are never checked. For
    /// example, `page: {start: 0, count: 5}` yields `page` with child `count`.
    /// </summary>
    internal static Keyword[] generateErrorList(this Yaml yaml, Keyword[] keywords)
    {
      var res = new List<Keyword>();
      if (yaml != null)
      {
        var dictionary = yaml.Mapping;
        if (dictionary == null) return res.ToArray();
        dictionary.@do(kvp =>
        {
          var keyword = FSharp.Polyfill.tryFind(item => item.Name == kvp.Key, keywords);
          if (keyword != null)
          {
            var errors = generateErrorList(kvp.Value, keyword.Keywords);
            if (errors.Length > 0 && keyword.Keywords.Length > 0)
              res.Add(new Keyword(kvp.Key, errors));
          }
          else
            res.Add(new Keyword(kvp.Key, Array.Empty<Keyword>()));
        });
      }
      return res.ToArray();
    }
    /// <summary>
    /// Appends each leaf as "-&gt;name" to `acc`, recursing through nested error keywords
    /// depth-first.
    /// </summary>
    internal static string generateErrorString(Keyword[] keywords, string acc)
    {
      var str = acc;
      foreach (var keyword in keywords)
      {
        str += keyword.Keywords.Length > 0 ? generateErrorString(keyword.Keywords, keyword.Name) : "->" + keyword.Name;
      }
      return str;
    }
    /// <summary>
    /// With node "root", an unknown `foo` plus the `page/count` error above gives "root-&gt;foo |
    /// root-&gt;page-&gt;count".
    /// </summary>
    internal static string toErrorMessage(Keyword[] errors, string node) =>
       errors.Select(kvp => generateErrorString(kvp.Keywords, node + "->" + kvp.Name)).concat(" | ");
    /// <summary>
    /// Scalar values become single contexts and sequences become list contexts keeping only their
    /// scalar items; a mapping value throws.
    /// </summary>
    internal static IList<Context> toContexts(this Yaml yaml) =>
          yaml?.Mapping?.Select(kvp =>
          {
            var scalar = kvp.Value.Scalar;
            if (scalar != null) return Context.Single(kvp.Key, scalar);
            else
            {
              var list = kvp.Value.List;
              if (list != null)
                return Context.List(kvp.Key, toStringList(list));
              else
                throw FSharp.Polyfill.invalidArg(kvp.Key, $"Key \"{kvp.Key}\" must have corresponding scalar or list value");
            }
          }).ToList() ?? new List<Context>();
    /// <summary>
    /// Normalises a node to a list: a scalar becomes a one-item list, a sequence is returned as is,
    /// and a missing node or a mapping gives an empty list.
    /// </summary>
    internal static IList<Yaml> seqs(this Yaml yaml)
    {
      if (yaml?.Scalar != null)
        return new List<Yaml> { yaml };
      var list = yaml?.List;
      if (list != null)
        return list;
      return new List<Yaml>();
    }
    internal static IList<Yaml> seqsNamed(this Yaml yaml, string n) => key(yaml, n).seqs();
    internal static IList<string> scalars(this IList<Yaml> lst) => lst.Select(node => node.Scalar).Where(s => s != null).ToList();
    internal static IList<Yaml> mappings(this IList<Yaml> lst) => lst.Where(node => node.Mapping != null).ToList();
  }
  internal static class Util
  {
    /// <summary>
    /// Values starting with "$" pass through; others are wrapped in single quotes with quote
    /// characters doubled, so O'Neil becomes 'O''Neil'.
    /// </summary>
    public static string v1TokenWrap(string s) => s.StartsWithOrdinal("$") ? s : $"'{s.Replace("'", "''").Replace("\"", "\"\"")}'";
    public static IEnumerable<T> oftype<T>(this IEnumerable v) => v.OfType<T>();
    /// <summary>
    /// An `IList&lt;string&gt;` matches `IEnumerable&lt;object&gt;` through covariance and is
    /// comma-joined, for example ["a","b"] gives "a,b", and an empty one gives null. A string is
    /// not `IEnumerable&lt;object&gt;`, so it falls through to `ToString`.
    /// </summary>
    public static string toStringOrNull(object obj)
    {
      if (obj == null) return null;

      var values = obj as IEnumerable<object>;
      if (values != null)
        return values.isEmpty() ? null : string.Join(",", values.map(x => x.ToString()));

      return obj.ToString();
    }
  }
  internal static class TransactionTraceHelper
  {
    /// <summary>
    /// Takes the first item of each pair, which for selections is the expression before any alias,
    /// and gives null for other inputs.
    /// </summary>
    public static IEnumerable<string> getFirsts(object obj)
    {
      var wheres = obj as IEnumerable<Tuple<string, string>>;
      return wheres != null ? wheres.map(tuple => tuple.Item1) : null;
    }
    /// <summary>
    /// For example (0, 50) gives "start:0,size:50", and a null page gives null.
    /// </summary>
    public static string pageToString(this Tuple<int, int> page) => page != null
            ? "start:" + page.Item1.ToString() + ",size:" + page.Item2.ToString()
            : null;
    public static void logContext(Context context, string prefix)
    {
      context.match((String fst, string snd) =>
      TelemetryTransactionTrace.AddContext(prefix + "." + fst, snd)
      , (String fst, IList<string> snd) =>
      TelemetryTransactionTrace.AddContext(prefix + "." + fst, Util.toStringOrNull(snd)));
    }
    /// <summary>
    /// Every public `Dto` property is logged under "prefix.PropertyName". The list-typed properties
    /// handled by name must be non-null, which holds for DTOs built by `stringToDtos`.
    /// </summary>
    public static void logTransaction(Dto dto, string prefix)
    {
      var properties = dto.GetType().GetProperties();
      foreach (var property in properties)
      {
        var value = property.GetValue(dto, null);
        var prefixWithName = prefix + "." + property.Name;
        switch (property.Name)
        {
          // Each where pair gets its own key, for example "query.Wheres.status" with the value as
          // text.
          case "Wheres":
            ((IList<Tuple<string, string>>)value).iter(w => TelemetryTransactionTrace.AddContext(prefixWithName + "." + w.Item1, w.Item2));
            break;
          case "Selections":
            TelemetryTransactionTrace.AddContext(prefixWithName, Util.toStringOrNull(getFirsts(value)));
            break;
          // Subqueries recurse with a zero-based index, so fields appear as
          // "query.Subqueries.0.From".
          case "Subqueries":
            ((IList<Dto>)value).iteri((i, s) => logTransaction(s, prefixWithName + "." + i.ToString()));
            break;
          case "GroupQueries":
            ((IList<Dto>)value).iteri((i, g) => logTransaction(g, prefixWithName + "." + i.ToString()));
            break;
          case "Contexts":
            ((IList<Context>)value).iter(i => logContext(i, prefixWithName));
            break;
          case "Page":
            TelemetryTransactionTrace.AddContext(prefixWithName, ((Tuple<int, int>)value).pageToString());
            break;
          // Filters are keyed by zero-based position rather than joined.
          case "Filters":
            ((IList<string>)value).iteri((i, f) => TelemetryTransactionTrace.AddContext(prefixWithName + "." + i.ToString(), f));
            break;
          // Remaining properties such as `From`, `OrderBy` and the booleans go through
          // `toStringOrNull`, so lists become comma-joined text and booleans become "True" or
          // "False".
          default:
            TelemetryTransactionTrace.AddContext(prefixWithName, Util.toStringOrNull(value));
            break;
        }
      }
    }
  }
}
