/*
 * List-type entity holding an epic status value; it adds no members.
 */
using ElviRa.Model;

namespace ElviRa.Agile
{
    public class EpicStatus : ListTypeEntity { }
}
