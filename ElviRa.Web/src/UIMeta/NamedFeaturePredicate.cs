/*
 * A license predicate entity that names a feature through a read-only Name.
 */
using ElviRa.EntityStorage;
using ElviRa.Web.Util;

namespace ElviRa.Web.UIMeta;


[Entity]
public interface NamedFeaturePredicate : BaseLicensePredicate {

		string Name {get;}

}
