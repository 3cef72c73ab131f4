/*
 * Target of a move-to-project action, mapped to the Scope asset type.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models {
    [AssetType("Scope")]
    public class MoveToProjectTarget : MoveToTargetDTO {
    }
}
