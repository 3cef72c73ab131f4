/*
 * Exposes a collection of join descriptions to whatever implements it.
 */
using System.Collections.Generic;

namespace ElviRa.Data.Sql2k
{
  interface IJoinContainer
  {
    ICollection<IJoinInfo> Joins { get; }
  }
}
