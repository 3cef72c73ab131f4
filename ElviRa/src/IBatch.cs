using System.Collections;
using System.Collections.Generic;
using ElviRa.Data;
using ElviRa.Eventing;

namespace ElviRa {
    /// <summary>
    /// IBatch
    /// </summary>
    public interface IBatch {
        /// <summary>
        /// Update
        /// </summary>
        /// <param name="assettype"></param>
        /// <param name="oid"></param>
        /// <returns></returns>
        IBatchUpdate Update(IAssetType assettype, Oid oid);
        /// <summary>
        /// UserID
        /// </summary>
        Oid UserID {
            // UserID, Reason and Comment can only be set. Nothing on this interface reads them
            // back.
            set;
        }
        /// <summary>
        /// Reason
        /// </summary>
        string Reason {
            set;
        }
        /// <summary>
        /// Comment
        /// </summary>
        string Comment {
            set;
        }
        /// <summary>
        /// Audit
        /// </summary>
        int? Audit {
            // Nullable, so callers must handle the case with no audit value.
            get;
        }
        /// <summary>
        /// Execute
        /// </summary>
        /// <param name="store"></param>
        void Execute(IDataStore store);

        /// <summary>
        /// Events
        ///</summary>
        IEnumerable<EventEntry> Events { get; }
    }
}
