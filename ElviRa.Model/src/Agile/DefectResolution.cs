/*
 * A list-type entity with no members of its own; its Name comes from ListTypeEntity.
 */
using ElviRa.Model;

namespace ElviRa.Agile {
    public class DefectResolution : ListTypeEntity {
    }
}
