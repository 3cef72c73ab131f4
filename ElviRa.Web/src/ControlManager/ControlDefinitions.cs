/*
 * Exposes a sequence of ControlDefinition values through one Value property.
 */
using System.Collections.Generic;

namespace ElviRa.Web.ControlManager;

public interface ControlDefinitions
{
    IEnumerable<ControlDefinition> Value { get; }
}
