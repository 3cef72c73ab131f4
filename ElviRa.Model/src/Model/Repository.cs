/*
 * Creates entities and supplies their data. Each Find overload builds an instance by reflection.
 * It initializes the instance with an oid or asset and this repository as its association finder,
 * then with the repository's unit of work. Query results are wrapped in EntityCollection, which
 * turns each retrieved asset into an entity only when enumerated. As IAssociationFinder, the
 * repository also answers an entity's relation lookups and fetches the basic attributes for
 * entities built from an oid.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ElviRa.Meta;

namespace ElviRa.Model {
    public class Repository : IRepository, IAssociationFinder {
        private readonly IServices _services;
        private readonly IMetaModel _meta;
        private readonly IUnitOfWork _unitOfWork;

        /// <summary>
        /// Entities found through a repository made with this constructor throw on any write,
        /// because CheckUnitOfWork finds no unit of work.
        /// </summary>
        public Repository(IServices services, IMetaModel meta) {
            _services = services;
            _meta = meta;
        }

        public Repository(IServices services, IMetaModel meta, IUnitOfWork unitOfWork)
            : this(services, meta) {
            _unitOfWork = unitOfWork;
        }

        public T Find<T>(Oid oid) where T : Entity {
            // Initialize runs inside the IMetaAware call, before the unit of work is set, so an
            // override there can only read.
            var instance = Activator.CreateInstance<T>();
            ((IMetaAware) instance).InitializeWith(oid, this);
            ((IWorkable) instance).InitializeWith(_unitOfWork);
            return instance;
        }

        public T Find<T>(Asset asset) where T : Entity {
            var instance = Activator.CreateInstance<T>();
            ((IMetaAware) instance).InitializeWith(asset, this);
            ((IWorkable) instance).InitializeWith(_unitOfWork);
            return instance;
        }

        public T Find<T>(string oidToken) where T : Entity {
            // A null or empty token gives null. EntityConfig relies on this: an unset config key
            // yields a null leaf value, which the quick actions then skip.
            if(string.IsNullOrEmpty(oidToken)) {
                return null;
            }
            var oid = Oid.FromToken(oidToken, _meta);
            return Find<T>(oid);
        }

        public IEnumerable<T> FindAll<T>(INamedQuery<T> namedQuery) where T : Entity {
            var query = namedQuery.GetQuery(_meta);
            // The query runs now; only the creation of entities is deferred to enumeration.
            return new EntityCollection<T>(_services.Retrieve(query).Assets, this);
        }

        IEnumerable<T> IAssociationFinder.FindAssociated<T>(Entity forParent, string relationToken) {

            IMetaAware metaAware = forParent;
            // With no oid or asset type on the parent, callers get null rather than an empty
            // collection.
            if(metaAware.Oid == null) {
                return null;
            }
            if(metaAware.Oid.AssetType == null) {
                return null;
            }

            var attributeDefinition = metaAware.Oid.AssetType.GetAttributeDefinition(relationToken);
            var query = new Query2(metaAware.Oid, attributeDefinition, false);
            return new EntityCollection<T>(_services.Retrieve(query).Assets, this);
        }

        /// <summary>
        /// Retrieves the asset with its basic attributes, for entities initialized from an oid only.
        /// </summary>
        Asset IAssociationFinder.Fetch(Oid oid) {
            var query = new Query2(oid);
            query.Selection.Add(oid.AssetType.GetBasicAttributeDefinitions());
            // Only the first returned asset is used.
            return _services.Retrieve(query).Assets[0];
        }

        /// <summary>
        /// A read-only view over retrieved assets. Count and Contains work on the assets directly,
        /// without creating entities; the mutating members throw.
        /// </summary>
        private class EntityCollection<T> : ICollection<T> where T : Entity {
            private readonly AssetList _assets;
            private readonly Repository _repository;

            public EntityCollection(AssetList assets, Repository repository) {
                _assets = assets;
                _repository = repository;
            }

            public IEnumerator<T> GetEnumerator() {
                foreach(Asset asset in _assets) {
                    // A new entity is built on every pass, so two enumerations give distinct
                    // instances that still compare equal by oid.
                    yield return _repository.Find<T>(asset);
                }
            }

            public void Add(T item) {
                throw new NotImplementedException();
            }

            public void Clear() {
                throw new NotImplementedException();
            }

            public bool Contains(T item) {
                // Matching is by oid. For example, a StoryStatus found separately counts as
                // contained if its oid is in the retrieved assets, which is how ChangeStatusTo
                // checks allowed statuses.
                return _assets.Contains(item.ToOid());
            }

            public void CopyTo(T[] array, int arrayIndex) {
                throw new NotImplementedException();
            }

            public bool Remove(T item) {
                throw new NotImplementedException();
            }

            public int Count {
                get { return _assets.Count; }
            }

            public bool IsReadOnly {
                get { return true; }
            }

            IEnumerator IEnumerable.GetEnumerator() {
                return GetEnumerator();
            }
        }
    }
}
