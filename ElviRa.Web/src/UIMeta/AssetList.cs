/*
 * An entity holding one untyped value, so readers must cast it to use it.
 */
using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

[Entity]
public interface AssetList : IEntity {

        object Value {get;set;}
}
