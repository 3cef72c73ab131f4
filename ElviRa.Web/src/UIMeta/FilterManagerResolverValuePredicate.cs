/*
 * A predicate entity that refers to a filter resolver by a settable key.
 */
using System;
using ElviRa.EntityStorage;
using ElviRa.Web.Util;

namespace ElviRa.Web.UIMeta;

[Entity]
public interface FilterManagerResolverValuePredicate : Predicate
{
    string ResolverKey { get; set; }
}
