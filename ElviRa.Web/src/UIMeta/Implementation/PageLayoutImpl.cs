/*
 * Entity class for PageLayout with no properties of its own; the id and repository pass straight
 * to EntityImpl.
 */
using System;
using ElviRa.EntityStorage;
using ElviRa.EntityStorage.Impl;

namespace ElviRa.Web.UIMeta.Implementation {
    [ImplementsEntity(typeof(PageLayout))]
    internal sealed class PageLayoutImpl : EntityImpl<PageLayout>, PageLayout {
        
        public PageLayoutImpl(String id, IEntityRepository repository): base(id, repository) {
        }
    }
}
