/*
 * Describes one join: its type, its predicate and a settable ON clause text.
 */
using ElviRa.Relational;

namespace ElviRa.Data.Sql2k
{
  interface IJoinInfo
  {
    JoinType JoinType { get; }
    Predicate OnPredicate { get; }

    string OnClause { get; set;}
  }
}
