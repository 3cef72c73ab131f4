using System.Collections.Generic;

namespace ElviRa.ValidValues {
    /// <summary>
    /// The strategies ValidValueService asks in turn.
    /// </summary>
    public interface IValidValueStrategies : IEnumerable<IValidValueStrategy> {
    }
}
