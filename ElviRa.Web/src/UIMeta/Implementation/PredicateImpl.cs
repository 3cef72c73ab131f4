/*
 * Entity implementation of Predicate with no state of its own beyond what EntityImpl holds.
 */
using System;
using ElviRa.EntityStorage;
using ElviRa.EntityStorage.Impl;

namespace ElviRa.Web.UIMeta.Implementation {
    [ImplementsEntity(typeof(Predicate))]
    internal sealed class PredicateImpl : EntityImpl<Predicate>, Predicate {
        
        public PredicateImpl(string id, IEntityRepository repository) : base(id, repository) { }
        
    }
}
