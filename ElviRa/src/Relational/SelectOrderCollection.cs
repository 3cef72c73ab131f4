/*
 * Typed list of ordering entries with no added behaviour.
 */
using System.Collections.Generic;

namespace ElviRa.Relational
{
    public class SelectOrderCollection : List<SelectOrder>
    {
    }
}
