/*
 * Entity implementation of BaseDomainObject holding Name, Description and Active. Each setter
 * returns early when the new value equals the stored one; otherwise it stores the value and calls
 * AnnounceChanged, so assigning the same value again raises no change notice.
 */
using System;
using ElviRa.EntityStorage;
using ElviRa.EntityStorage.Impl;

namespace ElviRa.Web.UIMeta.Implementation {
    [ImplementsEntity(typeof(BaseDomainObject))]
    internal sealed class BaseDomainObjectImpl : EntityImpl<BaseDomainObject>, BaseDomainObject {
        
        /// <summary>
        /// Only the base is initialised, so all three properties start null.
        /// </summary>
        public BaseDomainObjectImpl(string id, IEntityRepository repository) : base(id, repository) { }
        
        // Name
        #region ElviRa.Web.UIMeta.BaseDomainObject.Name (String) partial

        private string _Name;
		public string Name {
            get {
                return _Name;
            }
            set {
                // String == compares contents, so an equal string from elsewhere is also a no-op.
                if (value == _Name)
                    return;
               _Name = value;
                AnnounceChanged();
            }
        }
        
        #endregion

        // Description
        #region ElviRa.Web.UIMeta.BaseDomainObject.Description (String) partial

        private string _Description;
		public string Description {
            get {
                return _Description;
            }
            set {
                if (value == _Description)
                    return;
               _Description = value;
                AnnounceChanged();
            }
        }
        
        #endregion

        // Active
        #region ElviRa.Web.UIMeta.BaseDomainObject.Active (Predicate) partial

        private Predicate _Active;
		public Predicate Active {
            get {
                return _Active;
            }
            set {
                // Predicate is an interface, so == compares references: an equal but distinct
                // instance still counts as a change.
                if (value == _Active)
                    return;
               _Active = value;
                AnnounceChanged();
            }
        }
        
        #endregion

    }
}
