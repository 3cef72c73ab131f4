/*
 * A predicate entity carrying one settable capacity level.
 */
using ElviRa.EntityStorage;
using ElviRa.Web.Util;


namespace ElviRa.Web.UIMeta;

[Entity]
public interface CapacityLevelPredicate : Predicate {

	CapacityLevel Level {get;set;}
}
