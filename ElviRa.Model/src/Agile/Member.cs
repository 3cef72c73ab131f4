/*
 * A plain Entity with no members of its own, passed as the new owner in quick signup.
 */
using ElviRa.Model;

namespace ElviRa.Agile {
    public class Member : Entity {
    }
}
