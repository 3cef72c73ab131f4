/*
 * Entity for an iteration bucket that holds an AddLink string and two Predicate references,
 * CanAddIf and CanCloseIf. Each setter stores the value and calls AnnounceChanged only when it
 * differs from the current one.
 */
namespace ElviRa.Web.UIMeta.Implementation {
    using System;
    using ElviRa.EntityStorage;
    using ElviRa.EntityStorage.Impl;
    using ElviRa.Web;
    using ElviRa.Web.Util;

    [ImplementsEntityAttribute(typeof(IterationBucket))]
    sealed class IterationBucketImpl : EntityImpl<IterationBucket>, IterationBucket {
        public IterationBucketImpl(string id, IEntityRepository repository) : base(id, repository) {}
        string _AddLink;
        public string AddLink {
            get {
                return _AddLink;
            }
            set {
                if (value == _AddLink) {
                    return;
                }
                _AddLink = value;
                AnnounceChanged();
            }
        }
        Predicate _CanAddIf;
        public Predicate CanAddIf {
            get {
                return _CanAddIf;
            }
            set {
                // As with AddLink, reassigning the current CanAddIf, including null over null,
                // returns early, so only a new value reaches AnnounceChanged.
                if (value == _CanAddIf) { 
                    return;
                }
                _CanAddIf = value;
                AnnounceChanged();
            }
        }
        Predicate _CanCloseIf;
        public Predicate CanCloseIf {
            get {
                return _CanCloseIf;
            }
            set {
                if (value == _CanCloseIf) { 
                    return;
                }
                _CanCloseIf = value;
                AnnounceChanged();
            }
        }
    }
}
