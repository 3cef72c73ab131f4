/*
 * Splits one batch between Ideas asset types and everything else. Updates for IdeaAssetType are
 * queued here as inserts or updates. Other asset types, along with the reason, comment, audit and
 * events, go to a second batch that the meta model creates on first use. Execute saves the queued
 * Ideas changes first, acting as the instigating member's Ideas user, and then runs the second
 * batch.
 */
using System.Collections.Generic;
using ElviRa.Data;
using ElviRa.Eventing;
using ElviRa.Meta;

namespace ElviRa.Domain.Ideas {
    public class IdeaBatch : IBatch {
        private readonly IMetaModel _otherMeta;
        private readonly IIdeaUserInfoResolver _userInfoResolver;
        private readonly IList<IdeaBatchUpdateBase> _batchUpdates = new List<IdeaBatchUpdateBase>();
        private IBatch _otherBatch;
        private Oid _instigator;

        public IdeaBatch(IMetaModel otherMeta, IIdeaUserInfoResolver userInfoResolver) {
            _otherMeta = otherMeta;
            _userInfoResolver = userInfoResolver;
        }

        private IBatch OtherBatch {
            get {
                // Created lazily, but Execute always touches it, so even a batch with only Ideas
                // changes creates it then.
                return _otherBatch ?? (_otherBatch = _otherMeta.GetBatch());
            }
        }

        public IBatchUpdate Update(IAssetType assettype, Oid oid) {
            if(assettype is IdeaAssetType) {
                // A null oid means a new asset and becomes an insert; any other oid becomes an
                // update of that asset.
                var ideaBatchUpdate = oid.IsNull
                                          ? (IdeaBatchUpdateBase)new IdeaInsert((IdeaAssetType)assettype)
                                          : new IdeaUpdate((IdeaAssetType)assettype, oid);
                _batchUpdates.Add(ideaBatchUpdate);
                return ideaBatchUpdate;
            }
            return OtherBatch.Update(assettype, oid);
        }

        public Oid UserID {
            set {
                // Kept here because Ideas saves need this member to resolve an Ideas user at
                // Execute time.
                _instigator = value;
                OtherBatch.UserID = value;
            }
        }

        public string Reason {
            set {
                OtherBatch.Reason = value;
            }
        }

        public string Comment {
            set {
                OtherBatch.Comment = value;
            }
        }

        public void Execute(IDataStore store) {
            if(_batchUpdates.Count > 0) {
                // Resolution and the check happen only when Ideas changes were queued. If the
                // member has no linked Ideas user, nothing is saved and the second batch does not
                // run.
                var userInfo = _userInfoResolver.ResolveForMember(_instigator);
                EnsureInstigatorIsIdeasUser(userInfo);
                foreach(var batchUpdate in _batchUpdates) {
                    batchUpdate.Execute(userInfo);
                }
            }
            OtherBatch.Execute(store);
        }

        private void EnsureInstigatorIsIdeasUser(IdeasUserInfo userInfo) {
            if(!userInfo.IsLinkedToIdeasUser) {
                throw new DataException("Violation'Security'MustBeIdeasUser");
            }
        }

        public int? Audit {
            get {
                return OtherBatch.Audit;
            }
        }

        public IEnumerable<EventEntry> Events {
            get {
                return OtherBatch.Events;
            }
        }
    }
}
