/*
 * Contract for importing an AssetList with a save reason and comment, returning the resulting
 * Oids.
 */
using static ElviRa.Services;

namespace ElviRa {
    public interface IDataImporter {
        Oid[] Import(AssetList list, SaveReason reason, string comment);
    }
}
