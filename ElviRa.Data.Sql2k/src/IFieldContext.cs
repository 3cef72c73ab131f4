/*
 * Declares the contract for turning query fields into FieldInfo and for exposing the table aliases
 * in use.
 */
using ElviRa.Relational;
using System.Collections.Generic;

namespace ElviRa.Data.Sql2k
{
  interface IFieldContext
  {
    FieldInfo Translate(FromClause.Field field);
    FieldInfo Enlist(FromClause.Field field);
    ICollection<string> TableAliases { get; }
  }
}
