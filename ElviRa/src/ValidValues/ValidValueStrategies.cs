/*
 * A plain list of strategies, which ValidValueService asks in insertion order.
 */
using System.Collections.Generic;
using ElviRa.Utility;

namespace ElviRa.ValidValues
{
    public class ValidValueStrategies : List<IValidValueStrategy>, IValidValueStrategies {
    }
}
