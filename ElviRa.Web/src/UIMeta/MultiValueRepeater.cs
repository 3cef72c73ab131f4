/*
 * An entity holding a list of entities as its contents.
 */
using ElviRa.EntityStorage;


namespace ElviRa.Web.UIMeta;

[Entity]
public interface MultiValueRepeater : IEntity {

		Vector<IEntity> Contents {get;}

}
