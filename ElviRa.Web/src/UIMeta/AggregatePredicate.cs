/*
 * Predicate entities that combine a list of predicates, or form a license predicate keyed by an
 * asset type token.
 */
using System;
using ElviRa.EntityStorage;
using ElviRa.Domain;
using ElviRa.Web.Util;

namespace ElviRa.Web.UIMeta;

[Entity]
public interface AggregatePredicate : Predicate {

		Vector<Predicate> Predicates {get;}
}

[Entity]
public interface AssetTypeLicensePredicate : BaseLicensePredicate {

		string AssetTypeToken {get;set;}
}
