/*
 * Project entity, with no members beyond those inherited from Entity.
 */
using ElviRa.Model;

namespace ElviRa.Agile
{
    public class Project : Entity
    {
    }
}
