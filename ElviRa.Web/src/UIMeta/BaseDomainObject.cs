/*
 * A base entity with a name, a description and an Active predicate.
 */
using ElviRa.EntityStorage;
using System;

namespace ElviRa.Web.UIMeta;

[Entity]
public interface BaseDomainObject : IEntity {

		string Name {get;set;}

		string Description {get;set;}

		Predicate Active {get;set;}
}
