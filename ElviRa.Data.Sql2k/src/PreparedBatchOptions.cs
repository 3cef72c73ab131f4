/*
 * Holds the settings a prepared batch uses: schema qualifier, paging style, temp table dropping, a
 * parameter sniffing mode, and a set of query hints rendered as an OPTION clause. Hints are
 * validated, lowercased and deduplicated as they are added, and the clause text is rebuilt with
 * each new hint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility.Extensions;

namespace ElviRa.Data.Sql2k
{
  public class PreparedBatchOptions
  {
    public string Qualifier { get; set; }
    public Hints SelectHints { get; private set; }
    public bool UseOffsetPaging { get; set; }

    public PreparedBatchOptions()
    {
      Qualifier = "";
      SelectHints = new Hints();
    }

    /// <summary>
    /// Matching ignores case: "true" or "optimize" adds the "optimize for unknown" hint, "legacy"
    /// only sets DefeatSniffing_Legacy, and any other value clears it.
    /// </summary>
    public string DefeatSniffing
    {
      set
      {
        switch (value.ToLowerInvariant())
        {
          case "true":
          case "optimize":
            DefeatSniffing_Legacy = false;
            OptimizeForUnknown();
            break;
          case "legacy":
            DefeatSniffing_Legacy = true;
            break;
          case "false":
          default:
            DefeatSniffing_Legacy = false;
            break;
        }
      }
    }

    public bool DefeatSniffing_Legacy { get; private set; }

    private void OptimizeForUnknown()
    {
      SelectHints.Add("optimize for unknown");
    }

    public bool ExplicitDropTempTables { get; set; }


    public class Hints
    {
      /// <summary>
      /// A comma-separated list adds each hint separately, and null adds nothing.
      /// </summary>
      public void Add(string hints)
      {
        if (hints == null) return;
        foreach (string onehint in hints.Split(','))
          AddOne(onehint);
      }

      readonly List<string> _hints = new List<string>(); 
      string _optionsClause = "";

      private void AddOne(string hint)
      {
        hint = hint.Trim().ToLowerInvariant();
        if (hint.IsEmpty()) return;
        // Rejects parentheses that close before they open or never balance, and any "--" that
        // would comment out the rest of the statement; ")(" fails on its first character because
        // the running count drops below zero.
        if (HasImbalancedParens(hint) || HasEmbeddedCommentStart(hint))
          throw new ArgumentException("Invalid hint");
        if (_hints.Contains(hint, StringComparer.OrdinalIgnoreCase))
          return;

        _hints.Add(hint);
        // With "a" and "b" added, ToString gives "\noption(a,b)"; with no hints it stays empty.
        _optionsClause = "\noption(" + _hints.Join(",") + ")";
      }

      private bool HasEmbeddedCommentStart(string option)
      {
        return option.Contains("--");
      }

      private bool HasImbalancedParens(string option)
      {
        int nesting = 0;
        bool imbalanced = option.Any(c => (nesting += c == '(' ? +1 : c == ')' ? -1 : 0) < 0);
        return imbalanced || nesting != 0;
      }

      public override string ToString()
      {
        return _optionsClause;
      }
    }
  }
}
